/*
 * Declares no properties, so it carries no data of its own.
 */
namespace Galritec.Model
{
    public class AtualizaContatoClienteRequest
    {
    }
}
