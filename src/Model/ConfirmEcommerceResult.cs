/*
 * Reply to confirming an e-commerce order, with only the base fields.
 */
namespace Galritec.Model
{
    public class ConfirmEcommerceResult : GalritecApiResult
    {
    }
}
