/*
 * One item of a ConsultaCampanha: product code, salesman code, Ncm code, unit price, quantity,
 * discount and net value.
 */
namespace Galritec.Model
{
    public class ConsultaCampanhaItem
    {
        public string CodigoProduto { get; set; }

        public string CodigoVendedor { get; set; }

        public decimal Desconto { get; set; }

        public string Ncm { get; set; }

        public decimal PrecoUnitario { get; set; }

        public decimal Qtde { get; set; }

        public decimal ValorLiquido { get; set; }
    }
}
