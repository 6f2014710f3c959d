/*
 * Gift list entry keyed by SKU string; decimal quantities allow fractional amounts.
 */
namespace Galritec.Model
{
    public class GiftListItemDTO
    {
        public string Sku { get; set; }
        public decimal Quantity { get; set; }
        public decimal PurchasedQuantity { get; set; }
    }
}
