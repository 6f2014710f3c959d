namespace Galritec.Callback.SalesmanApp
{
    public class GetCustomerPhone
    {
    }
}
