/*
 * Adds a Resultado flag beside the base Result flag.
 */
namespace Galritec.Model
{
    public class ConfirmaOperacaoResult : GalritecApiResult
    {
        public bool Resultado { get; set; }
    }
}
