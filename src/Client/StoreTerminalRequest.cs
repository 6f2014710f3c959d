/*
 * Describes one store terminal, tagged "StoreTerminal": store and terminal codes, active flag,
 * host name and address, an optional byte type, a client id and an optional LoadInfoId.
 */
using System.ComponentModel.DataAnnotations;

namespace Galritec.Client
{
    [DomainName("StoreTerminal")]
    public class StoreTerminalRequest
    {
        public string StoreCode { get; set; }

        public bool Active { get; set; }

        public string HostName { get; set; }

        public string HostAddress { get; set; }

        public string TerminalCode { get; set; }

        public byte? StoreTerminalType { get; set; }

        public string ClientId { get; set; }

        public int? LoadInfoId { get; set; }
    }
}
