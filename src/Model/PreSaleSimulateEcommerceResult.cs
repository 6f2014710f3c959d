/*
 * Result type holding a list of Store entries, null until assigned.
 */
using System.Collections.Generic;

namespace Galritec.Model
{
    public class PreSaleSimulateEcommerceResult : GalritecApiResult
    {
        public List<Store> Stores { get; set; }
    }
}
