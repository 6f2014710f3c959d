/*
 * Two classification enums share the Sales and Schedule values; only the mission one adds Others.
 */
namespace Galritec.Callback.SalesmanApp
{
    public enum FilterClassificationMotivatorTypeEnum : byte
    {
        Sales = 1,
        Schedule = 2
    }

    public enum MissionClassificationMotivatorTypeEnum
    {
        Sales = 1,
        Schedule = 2,
        Others = 3
    }
}
