/*
 * Like the ecommerce query result, but with a single OrderNumber instead of two order ids.
 */
using System.Collections.Generic;

namespace Galritec.Model
{
    public class QueryOmniClusterResult : GalritecApiResult
    {
        public string OrderNumber { get; set; }
        public string StoreCode { get; set; }
        public string CustomerDocument { get; set; }
        public SaleStateEnum Status { get; set; }
        public List<EcommerceItem> Items { get; set; }
    }
}
