namespace Galritec.Model
{
    public class CreditTransactionResult : GalritecApiResult
    {
    }
}
