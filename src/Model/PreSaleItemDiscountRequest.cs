namespace Galritec.Model
{
    public class PreSaleItemDiscountRequest
    {
    }
}
