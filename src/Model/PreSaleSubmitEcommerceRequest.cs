namespace Galritec.Model
{
    public class PreSaleSubmitEcommerceRequest
    {
    }
}
