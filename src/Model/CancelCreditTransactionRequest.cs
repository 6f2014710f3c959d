/*
 * Names, by its number, the credit transaction to cancel.
 */
namespace Galritec.Model
{
    public class CancelCreditTransactionRequest
    {
        public string TransactionNumber { get; set; }
    }
}
