/*
 * Links an order id to a transaction number and a sale number.
 */
namespace Galritec.Model
{
    public class ConfirmEcommerceRequest
    {
        public string OrderId { get; set; }
        public string TransactionNumber { get; set; }
        public string SaleNumber { get; set; }
    }
}
