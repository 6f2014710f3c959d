/*
 * Result type adding one VtexCustomer, null unless set, to GalritecApiResult.
 */
namespace Galritec.Model
{
    public class GetCustomerByDocumentResult : GalritecApiResult
    {
        public VtexCustomer Customer { get; set; }
    }
}
