namespace Galritec.Model
{
    public class EnumOmniClusterResult : GalritecApiResult
    {
    }
}
