/*
 * Result listing product store inventories; the empty constructor leaves Inventories null.
 */
using System.Collections.Generic;

namespace Galritec.Model
{
    public class ProductInventoryGridResult : GalritecApiResult
    {
        public ProductInventoryGridResult()
        {
        }

        public List<ProductStoreInventory> Inventories { get; set; }
    }
}
