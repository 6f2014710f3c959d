namespace Galritec.Model
{
    public class SubmitEcommerceResult : GalritecApiResult
    {
    }
}
