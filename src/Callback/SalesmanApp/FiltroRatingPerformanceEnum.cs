/*
 * Rating performance metrics numbered one to seven, each with a Portuguese label in a
 * DescriptionAttribute from System.ComponentModel. Reading a label takes reflection on the
 * member's field.
 */
using System.ComponentModel;

namespace Galritec.Callback.SalesmanApp
{
    public enum FiltroRatingPerformanceEnum : byte
    {
        [Description("Peças por atendimento")]
        SaleQty = 1,
        [Description("Vendas realizadas")]
        Tickets = 2,
        [Description("Ticket médio")]
        TicketMedio = 3,
        [Description("Vendas realizadas (R$)")]
        SaleValue = 4,
        [Description("Contatos realizados")]
        ContactedCustomres = 5,
        [Description("Clientes em potencial")]
        PotentialCustomers = 6,
        [Description("Taxa de conversão")]
        ConvertionRate = 7
    }
}
