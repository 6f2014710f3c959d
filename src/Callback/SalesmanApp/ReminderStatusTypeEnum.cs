/*
 * Reminder states numbered one to four, followed by All at five.
 */
namespace Galritec.Callback.SalesmanApp
{
    public enum ReminderStatusTypeEnum : byte
    {
        NotStarted = 1,
        InProgress = 2,
        Expired = 3,
        Concluded = 4,
        All = 5
    }
}
