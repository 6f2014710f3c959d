namespace Galritec.Model
{
    public class GetCustomerByDocumentResult : GalritecApiResult
    {
    }
}
