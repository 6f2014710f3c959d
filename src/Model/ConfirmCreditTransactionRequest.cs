namespace Galritec.Model
{
    public class ConfirmCreditTransactionRequest
    {
    }
}
