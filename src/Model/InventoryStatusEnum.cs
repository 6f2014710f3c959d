/*
 * Byte enum of inventory statuses numbered 1 to 4 in declaration order.
 */
namespace Galritec.Model
{
    public enum InventoryStatusEnum : byte
    {
        EmAndamento = 1,

        Suspenso,

        Concluido,

        Finalizado
    }
}
