namespace Galritec.Model
{
    public class SetDiscountResult : GalritecApiResult
    {
    }
}
