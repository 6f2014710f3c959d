namespace Galritec.Model
{
    public class AddTailoringOrderResult : GalritecApiResult
    {
    }
}
