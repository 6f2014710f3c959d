namespace Galritec.Callback.SalesmanApp
{
    public class ActivityInfo
    {
    }
}
