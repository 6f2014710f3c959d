/*
 * Adds no fields to the base result, message and exception flag.
 */
namespace Galritec.Model
{
    public class ConsultaRemarcacaoResult : GalritecApiResult
    {
    }
}
