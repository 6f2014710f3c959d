namespace Galritec.Model
{
    public class CheckConectaTokenResult : GalritecApiResult
    {
    }
}
