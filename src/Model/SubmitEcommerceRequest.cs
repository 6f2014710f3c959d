namespace Galritec.Model
{
    public class SubmitEcommerceRequest
    {
    }
}
