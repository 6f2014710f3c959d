namespace Galritec.Model
{
    public class ConfirmPhoneCreditResult : GalritecApiResult
    {
    }
}
