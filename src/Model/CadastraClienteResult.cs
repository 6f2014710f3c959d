/*
 * Adds nothing to GalritecApiResult; it starts as a success until AddError is called.
 */
namespace Galritec.Model
{
    public class CadastraClienteResult : GalritecApiResult
    {
    }
}
