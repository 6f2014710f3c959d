namespace Galritec.Model
{
    public class CustomerDailyBalanceResult : GalritecApiResult
    {
    }
}
