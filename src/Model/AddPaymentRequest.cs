namespace Galritec.Model
{
    public class AddPaymentRequest
    {
    }
}
