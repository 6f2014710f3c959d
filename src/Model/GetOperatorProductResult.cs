namespace Galritec.Model
{
    public class GetOperatorProductResult : GalritecApiResult
    {
    }
}
