/*
 * Carries only what GalritecApiResult holds: result flag, message and exception flag.
 */
namespace Galritec.Model
{
    public class AtualizaContatoClienteResult : GalritecApiResult
    {
    }
}
