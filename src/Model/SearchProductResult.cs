namespace Galritec.Model
{
    public class SearchProductResult : GalritecApiResult
    {
    }
}
