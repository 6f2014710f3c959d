namespace Galritec.Model
{
    public class SaleBalanceCustomerResult : GalritecApiResult
    {
    }
}
