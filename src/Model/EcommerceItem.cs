/*
 * One e-commerce item: item id, product code, quantity, price and store code.
 */
namespace Galritec.Model
{
    public class EcommerceItem
    {
        public string ItemId { get; set; }
        public string ProductCode { get; set; }
        public decimal Quantity { get; set; }
        public decimal Price { get; set; }
        public string StoreCode { get; set; }
    }
}
