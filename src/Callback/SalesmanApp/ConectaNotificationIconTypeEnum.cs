/*
 * Int-backed icon kinds for mission notification stages, numbered one to four.
 */
namespace Galritec.Callback.SalesmanApp
{
    public enum ConectaNotificationIconTypeEnum
    {
        MissionStarting = 1,
        MissionEnding = 2,
        MissionEnded = 3,
        MissionWinningSalesman = 4
    }
}
