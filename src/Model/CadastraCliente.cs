/*
 * Declares no members, so an instance holds no data.
 */
namespace Galritec.Model
{
    public class CadastraCliente
    {
    }
}
