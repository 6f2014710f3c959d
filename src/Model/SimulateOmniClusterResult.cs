namespace Galritec.Model
{
    public class SimulateOmniClusterResult : GalritecApiResult
    {
    }
}
