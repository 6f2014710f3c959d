namespace Galritec.Model
{
    public class SaleCategoryResult : GalritecApiResult
    {
    }
}
