namespace Galritec.Model
{
    public class EcommerceReceiptResult : GalritecApiResult
    {
    }
}
