/*
 * Holds a stock quantity, tagged "Inventory", for one store and product, given by product code and
 * barcode.
 */
using System.ComponentModel.DataAnnotations;

namespace Galritec.Client
{
    [DomainName("Inventory")]
    public class InventoryRequest
    {
        public string StoreCode { get; set; }

        public string ProductBarcode { get; set; }

        public decimal Inventory { get; set; }

        public string ProductCode { get; set; }
    }
}
