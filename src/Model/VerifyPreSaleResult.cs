/*
 * Result returning a TransactionNumber string and a Confirmed flag.
 */
namespace Galritec.Model
{
    public class VerifyPreSaleResult : GalritecApiResult
    {
        public string TransactionNumber { get; set; }

        public bool Confirmed { get; set; }
    }
}
