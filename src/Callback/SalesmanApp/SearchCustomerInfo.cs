namespace Galritec.Callback.SalesmanApp
{
    public class SearchCustomerInfo
    {
    }
}
