namespace Galritec.Model
{
    public class GetOmniClusterInventoryResult : GalritecApiResult
    {
    }
}
