namespace Galritec.Model
{
    public class GetTailoringProductResult : GalritecApiResult
    {
    }
}
