/*
 * Declares no members, so it carries no data.
 */
namespace Galritec.Model
{
    public class ConsultaPromoCode
    {
    }
}
