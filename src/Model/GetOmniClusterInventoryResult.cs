/*
 * Result type holding an EcommerceItem list, the same shape as the ecommerce inventory result.
 */
using System.Collections.Generic;

namespace Galritec.Model
{
    public class GetOmniClusterInventoryResult : GalritecApiResult
    {
        public List<EcommerceItem> Items { get; set; }
    }
}
