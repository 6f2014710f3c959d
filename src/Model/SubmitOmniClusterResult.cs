/*
 * Result returning one OrderNumber string besides the base result fields.
 */
namespace Galritec.Model
{
    public class SubmitOmniClusterResult : GalritecApiResult
    {
        public string OrderNumber { get; set; }
    }
}
