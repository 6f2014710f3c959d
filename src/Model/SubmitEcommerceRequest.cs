/*
 * Request with a store code, a customer document, an address id string and the items to order.
 */
using System.Collections.Generic;

namespace Galritec.Model
{
    public class SubmitEcommerceRequest
    {
        public string StoreCode { get; set; }
        public string CustomerDocument { get; set; }
        public string AddressId { get; set; }
        public List<EcommerceItem> Items { get; set; }
    }
}
