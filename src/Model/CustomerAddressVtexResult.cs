namespace Galritec.Model
{
    public class CustomerAddressVtexResult : GalritecApiResult
    {
    }
}
