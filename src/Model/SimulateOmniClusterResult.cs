/*
 * Same shape as the ecommerce simulation result: items, shipping value and total value.
 */
using System.Collections.Generic;

namespace Galritec.Model
{
    public class SimulateOmniClusterResult : GalritecApiResult
    {
        public List<EcommerceItem> Items { get; set; }
        public decimal ShippingValue { get; set; }
        public decimal TotalValue { get; set; }
    }
}
