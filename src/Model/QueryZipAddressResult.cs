namespace Galritec.Model
{
    public class QueryZipAddressResult : GalritecApiResult
    {
    }
}
