namespace Galritec.Model
{
    public class GetProductResult : GalritecApiResult
    {
    }
}
