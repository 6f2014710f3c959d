namespace Galritec.Model
{
    public class RegisterActivityResult : GalritecApiResult
    {
    }
}
