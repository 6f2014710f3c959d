namespace Galritec.Model
{
    public class CreditTransactionRequest
    {
    }
}
