namespace Galritec.Model
{
    public class QueryOmniClusterResult : GalritecApiResult
    {
    }
}
