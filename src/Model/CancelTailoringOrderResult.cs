/*
 * Reply to cancelling a tailoring order, with only the base fields.
 */
namespace Galritec.Model
{
    public class CancelTailoringOrderResult : GalritecApiResult
    {
    }
}
