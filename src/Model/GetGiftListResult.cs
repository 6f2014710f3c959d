namespace Galritec.Model
{
    public class GetGiftListResult : GalritecApiResult
    {
    }
}
