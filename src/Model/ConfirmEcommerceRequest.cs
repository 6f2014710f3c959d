namespace Galritec.Model
{
    public class ConfirmEcommerceRequest
    {
    }
}
