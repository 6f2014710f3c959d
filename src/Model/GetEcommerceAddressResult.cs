namespace Galritec.Model
{
    public class GetEcommerceAddressResult : GalritecApiResult
    {
    }
}
