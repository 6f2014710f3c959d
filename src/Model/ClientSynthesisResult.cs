/*
 * Reply with the client id, store code, tenant id and terminal code for one client.
 */
namespace Galritec.Model
{
    public class ClientSynthesisResult : GalritecApiResult
    {
        public string ClientId { get; set; }

        public string StoreCode { get; set; }

        public int TenantId { get; set; }

        public string TerminalCode { get; set; }
    }
}
