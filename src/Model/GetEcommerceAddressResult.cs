/*
 * Result carrying two independent lists, VtexAddress entries and Store entries, each null unless
 * set.
 */
using System.Collections.Generic;

namespace Galritec.Model
{
    public class GetEcommerceAddressResult : GalritecApiResult
    {
        public List<VtexAddress> Addresses { get; set; }
        public List<Store> Stores { get; set; }
    }
}
