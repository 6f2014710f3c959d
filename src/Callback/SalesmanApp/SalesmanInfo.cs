namespace Galritec.Callback.SalesmanApp
{
    public class SalesmanInfo
    {
    }
}
