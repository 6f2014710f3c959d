namespace Galritec.Model
{
    public class PreSaleDiscountRequest
    {
    }
}
