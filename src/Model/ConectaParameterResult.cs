/*
 * Declares nothing beyond GalritecApiResult's result, message and exception flag.
 */
namespace Galritec.Model
{
    public class ConectaParameterResult : GalritecApiResult
    {
    }
}
