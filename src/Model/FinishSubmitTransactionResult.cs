/*
 * Reply to finishing a submission, with only the base fields.
 */
namespace Galritec.Model
{
    public class FinishSubmitTransactionResult : GalritecApiResult
    {
    }
}
