/*
 * Result returning Account, Uri, a tenant id and a ServerTransactionId that matches the request's
 * field.
 */
namespace Galritec.Model
{
    public class StartSubmitTransactionResult : GalritecApiResult
    {
        public string Account { get; set; }

        public int ServerTransactionId { get; set; }

        public int TenantId { get; set; }

        public string Uri { get; set; }
    }
}
