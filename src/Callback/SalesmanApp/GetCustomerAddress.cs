namespace Galritec.Callback.SalesmanApp
{
    public class GetCustomerAddress
    {
    }
}
