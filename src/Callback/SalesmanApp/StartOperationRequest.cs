namespace Galritec.Callback.SalesmanApp
{
    public class StartOperationRequest
    {
    }
}
