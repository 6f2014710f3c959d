/*
 * Result with two message strings, Nsu and Recibo strings, a Resultado flag, and decimal credited
 * points and value.
 */
namespace Galritec.Model
{
    public class ProcessaOperacaoResult : GalritecApiResult
    {
        public string Mensagem { get; set; }

        public string MensagemCampanha { get; set; }

        public string Nsu { get; set; }

        public decimal PontosCreditados { get; set; }

        public string Recibo { get; set; }

        public bool Resultado { get; set; }

        public decimal ValorCreditado { get; set; }
    }
}
