namespace Galritec.Model
{
    public class SubmitOmniClusterRequest
    {
    }
}
