namespace Galritec.Model
{
    public class GetEcommerceInventoryResult : GalritecApiResult
    {
    }
}
