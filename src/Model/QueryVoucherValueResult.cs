/*
 * Result returning one decimal Value besides the base result fields.
 */
namespace Galritec.Model
{
    public class QueryVoucherValueResult : GalritecApiResult
    {
        public decimal Value { get; set; }
    }
}
