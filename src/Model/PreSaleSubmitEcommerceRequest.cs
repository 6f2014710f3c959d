/*
 * Request pairing a pre-sale id with a store code string.
 */
namespace Galritec.Model
{
    public class PreSaleSubmitEcommerceRequest
    {
        public int PreSaleId { get; set; }

        public string StoreCode { get; set; }
    }
}
