namespace Galritec.Model
{
    public class GetOmniClusterResult : GalritecApiResult
    {
    }
}
