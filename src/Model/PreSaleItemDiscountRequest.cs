/*
 * Same shape as the pre-sale discount request, but keyed by a long sale item id.
 */
namespace Galritec.Model
{
    public class PreSaleItemDiscountRequest
    {
        public long SaleItemId { get; set; }

        public SaleDiscountTypeEnum DiscountType { get; set; }

        public decimal DiscountValue { get; set; }

        public decimal DiscountPercent { get; set; }
    }
}
