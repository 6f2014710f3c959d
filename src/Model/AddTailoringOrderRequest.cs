/*
 * Tailoring order for one product of a customer at a store, listing service codes.
 */
using System.Collections.Generic;

namespace Galritec.Model
{
    public class AddTailoringOrderRequest
    {
        public string StoreCode { get; set; }
        public string CustomerDocument { get; set; }
        public string ProductCode { get; set; }
        public List<string> ServiceCodes { get; set; }
    }
}
