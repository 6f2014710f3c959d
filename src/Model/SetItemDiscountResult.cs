/*
 * Result returning two decimals, Discount and ItemValue, besides the base fields.
 */
namespace Galritec.Model
{
    public class SetItemDiscountResult : GalritecApiResult
    {
        public decimal Discount { get; set; }

        public decimal ItemValue { get; set; }
    }
}
