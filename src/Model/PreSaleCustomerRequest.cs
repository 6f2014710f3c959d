namespace Galritec.Model
{
    public class PreSaleCustomerRequest
    {
    }
}
