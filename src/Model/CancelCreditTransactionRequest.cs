namespace Galritec.Model
{
    public class CancelCreditTransactionRequest
    {
    }
}
