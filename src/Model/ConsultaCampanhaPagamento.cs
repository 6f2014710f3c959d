/*
 * One payment of a ConsultaCampanha: card BIN, payment type as a byte, value and due date.
 */
using System;

namespace Galritec.Model
{
    public class ConsultaCampanhaPagamento
    {
        public string BinCartao { get; set; }

        public byte Tipo { get; set; }

        public decimal Valor { get; set; }

        public DateTime Vencimento { get; set; }
    }
}
