/*
 * A campaign query for one sale: store code, time, loyalty document, items and payments, total
 * quantity, an associated transaction, gross, surcharge, discount and net values, and a flag
 * asking to check activations.
 */
using System;
using System.Collections.Generic;

namespace Galritec.Model
{
    public class ConsultaCampanha
    {
        public string CodigoLoja { get; set; }

        public DateTime DataHora { get; set; }

        public string DocumentoFidelidade { get; set; }

        public List<ConsultaCampanhaItem> Itens { get; set; }

        public List<ConsultaCampanhaPagamento> Pagamentos { get; set; }

        public decimal QtdeTotal { get; set; }

        public string TransacaoAssociada { get; set; }

        public decimal ValorAcrescimos { get; set; }

        public decimal ValorBruto { get; set; }

        public decimal ValorDescontos { get; set; }

        public decimal ValorLiquido { get; set; }

        public bool VerificaAtivacoes { get; set; }
    }
}
