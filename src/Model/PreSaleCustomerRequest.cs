/*
 * Request linking a sale id to a customer document string.
 */
namespace Galritec.Model
{
    public class PreSaleCustomerRequest
    {
        public int SaleId { get; set; }

        public string CustomerDocument { get; set; }
    }
}
