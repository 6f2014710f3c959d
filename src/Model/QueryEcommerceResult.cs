namespace Galritec.Model
{
    public class QueryEcommerceResult : GalritecApiResult
    {
    }
}
