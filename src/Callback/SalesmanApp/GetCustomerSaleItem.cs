namespace Galritec.Callback.SalesmanApp
{
    public class GetCustomerSaleItem
    {
    }
}
