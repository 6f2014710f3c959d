namespace Galritec.Model
{
    public class GetTailoringServiceResult : GalritecApiResult
    {
    }
}
