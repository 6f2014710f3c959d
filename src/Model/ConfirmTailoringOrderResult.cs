/*
 * Reply to confirming a tailoring order, with only the base fields.
 */
namespace Galritec.Model
{
    public class ConfirmTailoringOrderResult : GalritecApiResult
    {
    }
}
