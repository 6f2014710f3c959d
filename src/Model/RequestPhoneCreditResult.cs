namespace Galritec.Model
{
    public class RequestPhoneCreditResult : GalritecApiResult
    {
    }
}
