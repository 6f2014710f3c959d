namespace Galritec.Model
{
    public class GetSkuListResult : GalritecApiResult
    {
    }
}
