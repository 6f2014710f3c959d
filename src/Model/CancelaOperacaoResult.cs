/*
 * Carries Mensagem and Resultado apart from the base Result and Message.
 */
namespace Galritec.Model
{
    public class CancelaOperacaoResult : GalritecApiResult
    {
        public string Mensagem { get; set; }

        public bool Resultado { get; set; }
    }
}
