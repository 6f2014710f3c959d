namespace Galritec.Model
{
    public class SimulateOmniClusterRequest
    {
    }
}
