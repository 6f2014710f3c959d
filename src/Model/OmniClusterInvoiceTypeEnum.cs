/*
 * Byte enum of invoice kinds numbered 1 to 4 in declaration order.
 */
namespace Galritec.Model
{
    public enum OmniClusterInvoiceTypeEnum : byte
    {
        Venda = 1,

        Saida,

        Entrada,

        Remessa
    }
}
