namespace Galritec.Model
{
    public class ConfirmOmniClusterRequest
    {
    }
}
