/*
 * Byte enum of sale discount kinds numbered 1 to 6; EcommerceDiff is 6.
 */
namespace Galritec.Model
{
    public enum SaleDiscountTypeEnum : byte
    {
        Manual = 1,

        Campaign,

        ManagerStore,

        PriceTable,

        Loyalty,

        EcommerceDiff
    }
}
