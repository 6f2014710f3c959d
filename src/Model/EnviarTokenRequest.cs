/*
 * Declares no members, so it carries no data of its own.
 */
namespace Galritec.Model
{
    public class EnviarTokenRequest
    {
    }
}
