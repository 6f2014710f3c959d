/*
 * Result returning one OrderId string besides the base result fields.
 */
namespace Galritec.Model
{
    public class SubmitEcommerceResult : GalritecApiResult
    {
        public string OrderId { get; set; }
    }
}
