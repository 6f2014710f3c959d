/*
 * Byte-backed comparison kinds Big, Small and Equal, numbered from one.
 */
namespace Galritec.Callback.SalesmanApp
{
    public enum ConectaComparerEnum : byte
    {
        Big = 1,
        Small = 2,
        Equal = 3
    }
}
