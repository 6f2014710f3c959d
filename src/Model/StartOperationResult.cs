namespace Galritec.Model
{
    public class StartOperationResult : GalritecApiResult
    {
    }
}
