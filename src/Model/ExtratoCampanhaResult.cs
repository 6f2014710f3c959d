/*
 * Adds no members to GalritecApiResult, so only its fields travel.
 */
namespace Galritec.Model
{
    public class ExtratoCampanhaResult : GalritecApiResult
    {
    }
}
