namespace Galritec.Model
{
    public class GetPhoneOperatorResult : GalritecApiResult
    {
    }
}
