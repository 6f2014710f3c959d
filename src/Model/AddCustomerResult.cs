namespace Galritec.Model
{
    public class AddCustomerResult : GalritecApiResult
    {
    }
}
