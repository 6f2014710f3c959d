namespace Galritec.Model
{
    public class AddPaymentResult : GalritecApiResult
    {
    }
}
