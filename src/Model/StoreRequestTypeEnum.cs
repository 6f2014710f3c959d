/*
 * Byte enum of store request kinds numbered 1 to 4 in declaration order.
 */
namespace Galritec.Model
{
    public enum StoreRequestTypeEnum : byte
    {
        OmniCluster = 1,

        StoreOmniCluster,

        StorePreSale,

        Ecommerce
    }
}
