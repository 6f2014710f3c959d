namespace Galritec.Model
{
    public class GetTenantCategoryNameResult : GalritecApiResult
    {
    }
}
