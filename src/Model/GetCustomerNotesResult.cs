namespace Galritec.Model
{
    public class GetCustomerNotesResult : GalritecApiResult
    {
    }
}
