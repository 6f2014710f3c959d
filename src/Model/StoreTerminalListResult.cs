/*
 * Result holding StoreTerminalInfo rows, each with an id, terminal code, StoreTerminalTypeEnum,
 * host name and address, and a device uid.
 */
using System.Collections.Generic;

namespace Galritec.Model
{
    public class StoreTerminalListResult : GalritecApiResult
    {
        public List<StoreTerminalInfo> StoreTerminals { get; set; }
    }

    public class StoreTerminalInfo
    {
        public int Id { get; set; }

        public string TerminalCode { get; set; }

        public StoreTerminalTypeEnum StoreTerminalType { get; set; }

        /// <summary>
        /// HostName and HostAddress are separate strings, and neither is derived from the other.
        /// </summary>
        public string HostName { get; set; }

        public string HostAddress { get; set; }

        public string DeviceUid { get; set; }
    }
}
