namespace Galritec.Callback.SalesmanApp
{
    public class CustomerActivityTypeResult
    {
    }
}
