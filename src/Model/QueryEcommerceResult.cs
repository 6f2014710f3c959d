/*
 * Result for one order: two order id strings, store code, customer document, a SaleStateEnum
 * status and an EcommerceItem list.
 */
using System.Collections.Generic;

namespace Galritec.Model
{
    public class QueryEcommerceResult : GalritecApiResult
    {
        public string OrderId { get; set; }
        public string EcommerceOrderId { get; set; }
        public string StoreCode { get; set; }
        public string CustomerDocument { get; set; }
        public SaleStateEnum Status { get; set; }
        public List<EcommerceItem> Items { get; set; }
    }
}
