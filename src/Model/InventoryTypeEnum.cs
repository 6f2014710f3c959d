/*
 * Byte enum of inventory kinds numbered 1 to 5; RetornoRemessa is 5.
 */
namespace Galritec.Model
{
    public enum InventoryTypeEnum : byte
    {
        Entrada = 1,

        Saida,

        Inventario,

        Remessa,

        RetornoRemessa
    }
}
