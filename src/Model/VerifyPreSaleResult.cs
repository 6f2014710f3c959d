namespace Galritec.Model
{
    public class VerifyPreSaleResult : GalritecApiResult
    {
    }
}
