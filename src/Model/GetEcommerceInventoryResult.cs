/*
 * Result type adding an EcommerceItem list, null until assigned, to GalritecApiResult.
 */
using System.Collections.Generic;

namespace Galritec.Model
{
    public class GetEcommerceInventoryResult : GalritecApiResult
    {
        public List<EcommerceItem> Items { get; set; }
    }
}
