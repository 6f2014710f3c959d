/*
 * Reply to confirming an operation: customer document, transaction number, value and a web service
 * URL.
 */
namespace Galritec.Model
{
    public class ConfirmOperationResult : GalritecApiResult
    {
        public string CustomerDocument { get; set; }

        public string TransactionNumber { get; set; }

        public string UrlWebService { get; set; }

        public decimal Value { get; set; }
    }
}
