/*
 * Result returning two decimals, Discount and Total, besides the base result fields.
 */
namespace Galritec.Model
{
    public class SetDiscountResult : GalritecApiResult
    {
        public decimal Discount { get; set; }

        public decimal Total { get; set; }
    }
}
