namespace Galritec.Model
{
    public class ProductStoreInventoryResult : GalritecApiResult
    {
    }
}
