namespace Galritec.Model
{
    public class SubmitOmniClusterResult : GalritecApiResult
    {
    }
}
