namespace Galritec.Model
{
    public class PreSaleListResult : GalritecApiResult
    {
    }
}
