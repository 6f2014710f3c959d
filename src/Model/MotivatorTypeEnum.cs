/*
 * Byte enum of motivator kinds numbered explicitly 0 to 6; TicketMedio, as 0, is the default
 * value.
 */
namespace Galritec.Model
{
    public enum MotivatorTypeEnum : byte
    {
        TicketMedio = 0,

        PecasPorAtendimento = 1,

        MetaDeVendas = 2,

        MetaDeVendasPorProduto = 3,

        TaxaConversao = 4,

        ValorConvertido = 5,

        MetaDeContatos = 6
    }
}
