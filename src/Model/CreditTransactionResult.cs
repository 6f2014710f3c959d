/*
 * Reply to a credit transaction request, giving the transaction number.
 */
namespace Galritec.Model
{
    public class CreditTransactionResult : GalritecApiResult
    {
        public string TransactionNumber { get; set; }
    }
}
