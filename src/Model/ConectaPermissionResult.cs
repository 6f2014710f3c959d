namespace Galritec.Model
{
    public class ConectaPermissionResult : GalritecApiResult
    {
    }
}
