/*
 * Byte enum of gift list kinds numbered from 8, so ListaCasamentoCredito is 12.
 */
namespace Galritec.Model
{
    public enum GiftListTypeEnum : byte
    {
        ChaBar = 8,

        ChaCozinha,

        ListaCasamento,

        ListaPresentes,

        ListaCasamentoCredito
    }
}
