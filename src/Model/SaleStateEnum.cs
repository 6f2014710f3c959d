/*
 * Byte enum of sale states with explicit, non-sequential values up to 255.
 */
namespace Galritec.Model
{
    public enum SaleStateEnum : byte
    {
        Novo = 1,

        EmAndamento,

        Concluido = 5,

        Cancelado = 101,

        Suspenso = 3,

        /// <summary>
        /// Takes 4, one after Suspenso's 3, not one after Cancelado's 101.
        /// </summary>
        PreVendaIntegrada,

        Finalizado = 255
    }
}
