/*
 * Byte enum of sale kinds: Venda is 1, Troca 2, Devolucao 3.
 */
namespace Galritec.Model
{
    public enum SaleTypeEnum : byte
    {
        Venda = 1,

        Troca,

        Devolucao
    }
}
