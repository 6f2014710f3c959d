namespace Galritec.Model
{
    public class CampanhaAtivada
    {
        public string NomeCampanhaDestino { get; set; }

        public decimal PercentualDescontoDestino { get; set; }

        public decimal PontosFidelidadeAdicionar { get; set; }

        public string Recibo { get; set; }

        public decimal ValorDescontoDestino { get; set; }
    }
}
