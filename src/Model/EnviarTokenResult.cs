/*
 * Reply with only the base result, message and exception flag.
 */
namespace Galritec.Model
{
    public class EnviarTokenResult : GalritecApiResult
    {
    }
}
