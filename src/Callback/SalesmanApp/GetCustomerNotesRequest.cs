namespace Galritec.Callback.SalesmanApp
{
    public class GetCustomerNotesRequest
    {
    }
}
