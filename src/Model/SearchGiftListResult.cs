namespace Galritec.Model
{
    public class SearchGiftListResult : GalritecApiResult
    {
    }
}
