/*
 * Bundles customer records and their extra field values in two lists. The constructor creates both
 * empty, so they are null only if a setter replaces them.
 */
using System.Collections.Generic;


namespace Galritec.Client
{
    public class IntegradorCustomerRequest
    {
        public IntegradorCustomerRequest()
        {
            this.Customer = new List<IntegradorCustomerRequestItem>();
            this.CustomerFields = new List<CustomerFieldsRequestItem>();
        }

        public List<IntegradorCustomerRequestItem> Customer { get; set; }
        public List<CustomerFieldsRequestItem> CustomerFields { get; set; }
    }
}
