namespace Galritec.Model
{
    public class AddEcommerceAddressRequest
    {
    }
}
