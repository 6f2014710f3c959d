namespace Galritec.Model
{
    public class EditOperationResult : GalritecApiResult
    {
    }
}
