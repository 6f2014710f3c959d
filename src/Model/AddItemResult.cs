namespace Galritec.Model
{
    public class AddItemResult : GalritecApiResult
    {
    }
}
