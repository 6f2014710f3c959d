/*
 * Result adding Account, CargaId, Mensagem, Resultado and Uri to the fields GalritecApiResult
 * already carries.
 */
namespace Galritec.Model
{
    public class IniciaCargaArquivoResult : GalritecApiResult
    {
        public string Account { get; set; }

        public int CargaId { get; set; }

        public string Mensagem { get; set; }

        public bool Resultado { get; set; }

        public string Uri { get; set; }
    }
}
