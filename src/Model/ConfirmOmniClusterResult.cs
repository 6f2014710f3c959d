/*
 * Reply to confirming an order, holding only the base fields.
 */
namespace Galritec.Model
{
    public class ConfirmOmniClusterResult : GalritecApiResult
    {
    }
}
