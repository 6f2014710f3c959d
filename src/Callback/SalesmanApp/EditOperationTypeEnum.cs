/*
 * Byte-backed edit kinds Add, Modify and Remove; zero is no member.
 */
namespace Galritec.Callback.SalesmanApp
{
    public enum EditOperationTypeEnum : byte
    {
        Add = 1,
        Modify = 2,
        Remove = 3
    }
}
