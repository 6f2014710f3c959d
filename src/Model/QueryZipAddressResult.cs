/*
 * Result type holding a list of VtexAddress entries, null until assigned.
 */
using System.Collections.Generic;

namespace Galritec.Model
{
    public class QueryZipAddressResult : GalritecApiResult
    {
        public List<VtexAddress> Addresses { get; set; }
    }
}
