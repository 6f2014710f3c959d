namespace Galritec.Callback.SalesmanApp
{
    public class EditOperationRequest
    {
    }
}
