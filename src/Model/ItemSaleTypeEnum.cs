/*
 * Byte enum of sale item kinds numbered 1 to 4; EcommerceProduct is 4.
 */
namespace Galritec.Model
{
    public enum ItemSaleTypeEnum : byte
    {
        Product = 1,

        GiftCard,

        Service,

        EcommerceProduct
    }
}
