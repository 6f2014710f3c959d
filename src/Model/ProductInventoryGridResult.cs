namespace Galritec.Model
{
    /// <summary>
    /// Adds no members; it carries only what GalritecApiResult defines.
    /// </summary>
    public class ProductInventoryGridResult : GalritecApiResult
    {
        public ProductInventoryGridResult()
        {
        }
    }
}
