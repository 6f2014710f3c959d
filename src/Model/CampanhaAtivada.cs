/*
 * One activated campaign: code, name, discount as percent and as value, the matching Destino name,
 * percent and value, loyalty points to add and a receipt.
 */
namespace Galritec.Model
{
    public class CampanhaAtivada
    {
        public int CodigoCampanha { get; set; }

        public string NomeCampanha { get; set; }

        public decimal PercentualDesconto { get; set; }

        public decimal ValorDesconto { get; set; }

        public string NomeCampanhaDestino { get; set; }

        public decimal PercentualDescontoDestino { get; set; }

        public decimal PontosFidelidadeAdicionar { get; set; }

        public string Recibo { get; set; }

        public decimal ValorDescontoDestino { get; set; }
    }
}
