/*
 * Reply with a Resultado flag alongside the base Result flag.
 */
namespace Galritec.Model
{
    public class FinalizaCargaArquivoResult : GalritecApiResult
    {
        public bool Resultado { get; set; }
    }
}
