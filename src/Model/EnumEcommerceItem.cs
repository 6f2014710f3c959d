/*
 * One listed order: order id, e-commerce order id, store code and sale state.
 */
namespace Galritec.Model
{
    public class EnumEcommerceItem
    {
        public string OrderId { get; set; }
        public string EcommerceOrderId { get; set; }
        public string StoreCode { get; set; }
        public SaleStateEnum Status { get; set; }
    }
}
