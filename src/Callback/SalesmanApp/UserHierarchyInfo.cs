namespace Galritec.Callback.SalesmanApp
{
    public class UserHierarchyInfo
    {
    }
}
