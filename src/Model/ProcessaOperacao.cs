/*
 * Three plain types for one operation: a header, its item lines and its payment lines, tied
 * together only through the header's two lists.
 */
using System;
using System.Collections.Generic;

namespace Galritec.Model
{
    /// <summary>
    /// A sale, return or redemption that the POS registers for loyalty.
    /// </summary>
    public class ProcessaOperacao
    {
        public string CodigoLoja { get; set; }

        public string CodigoTerminal { get; set; }

        public string DocumentoFidelidade { get; set; }

        public string NumeroOperacao { get; set; }

        public string CategoriaVenda { get; set; }

        public string SerieFiscal { get; set; }

        public string TransacaoAssociada { get; set; }

        public string ProtocoloOffline { get; set; }

        /// <summary>
        /// SaleTypeEnum; 0 is a sale.
        /// </summary>
        public byte TipoVenda { get; set; }

        public DateTime DataHora { get; set; }

        /// <summary>
        /// Nullable, unlike DataHora above, so a missing sale date stays null.
        /// </summary>
        public DateTime? DataVenda { get; set; }

        /// <summary>
        /// The totals are plain stored decimals; nothing here derives ValorLiquido from ValorBruto,
        /// ValorDescontos or ValorAcrescimos.
        /// </summary>
        public decimal QtdeTotal { get; set; }

        public decimal ValorBruto { get; set; }

        public decimal ValorDescontos { get; set; }

        public decimal ValorAcrescimos { get; set; }

        public decimal ValorLiquido { get; set; }

        public decimal ValorCreditoFidelidade { get; set; }

        public decimal PontosResgateFidelidade { get; set; }

        /// <summary>
        /// Nullable at header level, while each item's ValorDescontoGalritec is a plain decimal
        /// that defaults to zero.
        /// </summary>
        public decimal? ValorDescontosGalritec { get; set; }

        /// <summary>
        /// Both lists start null, so callers or serializers must create them before lines are
        /// added.
        /// </summary>
        public List<ProcessaOperacaoItem> Itens { get; set; }

        public List<ProcessaOperacaoPagamento> Pagamentos { get; set; }
    }

    /// <summary>
    /// One line of the operation; Item is kept as a string, not a numeric index.
    /// </summary>
    public class ProcessaOperacaoItem
    {
        public string Item { get; set; }

        public string CodigoVendedor { get; set; }

        public string CodigoProduto { get; set; }

        public string CodigoSku { get; set; }

        public string Ncm { get; set; }

        public decimal Qtde { get; set; }

        public decimal PrecoUnitario { get; set; }

        public decimal Desconto { get; set; }

        public decimal ValorLiquido { get; set; }

        public decimal ValorDescontoGalritec { get; set; }

        /// <summary>
        /// These three flags and the two quantities below are nullable, so null stays distinct from
        /// false or zero.
        /// </summary>
        public bool? ItemEcommerce { get; set; }

        public bool? ItemServico { get; set; }

        public bool? ItemPresente { get; set; }

        public decimal? QtdeEcommerce { get; set; }

        public decimal? QtdeServico { get; set; }
    }

    public class ProcessaOperacaoPagamento
    {
        /// <summary>
        /// A short, so payment numbers fit in -32768 to 32767.
        /// </summary>
        public short NumeroPagamento { get; set; }

        /// <summary>
        /// PaymentTypeEnum; 0 is cash.
        /// </summary>
        public byte Tipo { get; set; }

        /// <summary>
        /// Non-nullable, so an unset due date reads as DateTime.MinValue.
        /// </summary>
        public DateTime Vencimento { get; set; }

        public decimal Valor { get; set; }

        public string Codigo { get; set; }

        public string BinCartao { get; set; }
    }
}
