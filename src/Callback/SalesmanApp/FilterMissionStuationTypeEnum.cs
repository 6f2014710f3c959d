/*
 * Mission situation filter that starts with Current at zero, the default value.
 */
namespace Galritec.Callback.SalesmanApp
{
    public enum FilterMissionStuationTypeEnum : byte
    {
        Current = 0,
        News = 1,
        General = 2,
        Expiring = 3,
        Expired = 4
    }
}
