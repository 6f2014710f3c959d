namespace Galritec.Model
{
    public class PreSaleSimulateEcommerceResult : GalritecApiResult
    {
    }
}
