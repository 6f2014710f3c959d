/*
 * Request with a store code, a zip code and the EcommerceItem list to simulate.
 */
using System.Collections.Generic;

namespace Galritec.Model
{
    public class SimulateEcommerceRequest
    {
        public string StoreCode { get; set; }
        public string ZipCode { get; set; }
        public List<EcommerceItem> Items { get; set; }
    }
}
