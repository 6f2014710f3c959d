/*
 * Mission filter where All is zero, so a default value means All.
 */
namespace Galritec.Callback.SalesmanApp
{
    public enum ConectaMissionFilterEnum : byte
    {
        All = 0,
        Victories = 1
    }
}
