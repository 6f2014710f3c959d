namespace Galritec.Model
{
    public class PreSaleSubmitEcommerceResult : GalritecApiResult
    {
    }
}
