namespace Galritec.Model
{
    public class PreSaleStateResult : GalritecApiResult
    {
    }
}
