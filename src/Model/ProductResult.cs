namespace Galritec.Model
{
    public class ProductResult : GalritecApiResult
    {
    }
}
