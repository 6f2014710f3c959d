/*
 * Whole pre-sale discount with a SaleDiscountTypeEnum plus both a value and a percent; nothing
 * here enforces which one applies.
 */
namespace Galritec.Model
{
    public class PreSaleDiscountRequest
    {
        public int PreSaleId { get; set; }

        public SaleDiscountTypeEnum DiscountType { get; set; }

        public decimal DiscountValue { get; set; }

        public decimal DiscountPercent { get; set; }
    }
}
