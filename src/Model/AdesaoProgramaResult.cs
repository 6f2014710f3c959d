/*
 * Adds no fields to GalritecApiResult; success and message are all it carries.
 */
namespace Galritec.Model
{
    public class AdesaoProgramaResult : GalritecApiResult
    {
    }
}
