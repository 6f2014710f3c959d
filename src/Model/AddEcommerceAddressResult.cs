namespace Galritec.Model
{
    public class AddEcommerceAddressResult : GalritecApiResult
    {
    }
}
