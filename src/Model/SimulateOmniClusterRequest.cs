/*
 * Same fields as the ecommerce simulation request: store, zip code and items.
 */
using System.Collections.Generic;

namespace Galritec.Model
{
    public class SimulateOmniClusterRequest
    {
        public string StoreCode { get; set; }
        public string ZipCode { get; set; }
        public List<EcommerceItem> Items { get; set; }
    }
}
