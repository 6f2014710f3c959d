namespace Galritec.Model
{
    public class CreateGiftListResult : GalritecApiResult
    {
    }
}
