/*
 * Holds only the fields inherited from GalritecApiResult.
 */
namespace Galritec.Model
{
    public class ConsultaPromoCodeResult : GalritecApiResult
    {
    }
}
