namespace Galritec.Callback.SalesmanApp
{
    public class EndOperationRequest
    {
    }
}
