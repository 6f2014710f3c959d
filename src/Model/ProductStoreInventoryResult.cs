/*
 * Result holding inventory rows; each row ties a barcode id and product data to a store code and a
 * decimal quantity.
 */
using System.Collections.Generic;

namespace Galritec.Model
{
    public class ProductStoreInventoryResult : GalritecApiResult
    {
        public List<ProductStoreInventory> Inventories { get; set; }
    }

    public class ProductStoreInventory
    {
        public int BarcodeId { get; set; }

        public string ProductCode { get; set; }

        public string ProductBarcode { get; set; }

        public string Variation1 { get; set; }

        public string Variation2 { get; set; }

        public string StoreCode { get; set; }

        /// <summary>
        /// Decimal, so fractional or negative quantities can be represented.
        /// </summary>
        public decimal Inventory { get; set; }
    }
}
