/*
 * Holds only what GalritecApiResult holds: result, message, exception flag.
 */
namespace Galritec.Model
{
    public class ExtratoFidelidadeResult : GalritecApiResult
    {
    }
}
