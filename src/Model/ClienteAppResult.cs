namespace Galritec.Model
{
    public class ClienteAppResult : GalritecApiResult
    {
    }
}
