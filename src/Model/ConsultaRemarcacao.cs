/*
 * Declares no members; an instance carries no data.
 */
namespace Galritec.Model
{
    public class ConsultaRemarcacao
    {
    }
}
