/*
 * Confirms the credit transaction with this number by passing a token.
 */
namespace Galritec.Model
{
    public class ConfirmCreditTransactionRequest
    {
        public string TransactionNumber { get; set; }

        public string Token { get; set; }
    }
}
