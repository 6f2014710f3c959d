namespace Galritec.Model
{
    public class EndOperationResult : GalritecApiResult
    {
    }
}
