/*
 * Result returning one TransactionNumber string besides the base result fields.
 */
namespace Galritec.Model
{
    public class PreSaleSubmitEcommerceResult : GalritecApiResult
    {
        public string TransactionNumber { get; set; }
    }
}
