/*
 * Reply listing a customer's addresses in the e-commerce address form.
 */
using System.Collections.Generic;

namespace Galritec.Model
{
    public class CustomerAddressVtexResult : GalritecApiResult
    {
        public List<VtexAddress> Addresses { get; set; }
    }
}
