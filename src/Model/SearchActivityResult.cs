namespace Galritec.Model
{
    public class SearchActivityResult : GalritecApiResult
    {
    }
}
