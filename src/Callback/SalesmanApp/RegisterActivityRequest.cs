namespace Galritec.Callback.SalesmanApp
{
    public class RegisterActivityRequest
    {
    }
}
