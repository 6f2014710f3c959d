/*
 * Byte enum of data origins; SmartSales implicitly takes 2, one after Reshop's 1.
 */
namespace Galritec.Model
{
    public enum DataOriginTypeEnum : byte
    {
        Reshop = 1,

        SmartSales
    }
}
