/*
 * Reply carrying the receipt text of an e-commerce sale.
 */
namespace Galritec.Model
{
    public class EcommerceReceiptResult : GalritecApiResult
    {
        public string Receipt { get; set; }
    }
}
