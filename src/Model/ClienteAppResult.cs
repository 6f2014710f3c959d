/*
 * Reply giving a store terminal's id together with its store and terminal codes.
 */
namespace Galritec.Model
{
    public class ClienteAppResult : GalritecApiResult
    {
        public int StoreTerminalId { get; set; }

        public string StoreCode { get; set; }

        public string TerminalCode { get; set; }
    }
}
