namespace Galritec.Model
{
    public class SetItemDiscountResult : GalritecApiResult
    {
    }
}
