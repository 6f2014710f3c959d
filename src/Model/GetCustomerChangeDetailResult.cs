namespace Galritec.Model
{
    public class GetCustomerChangeDetailResult : GalritecApiResult
    {
    }
}
