namespace Galritec.Model
{
    public class QueryVoucherValueResult : GalritecApiResult
    {
    }
}
