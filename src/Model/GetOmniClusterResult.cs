/*
 * Result pairing an OmniClusterTypeEnum value with a list of Store entries.
 */
using System.Collections.Generic;

namespace Galritec.Model
{
    public class GetOmniClusterResult : GalritecApiResult
    {
        public OmniClusterTypeEnum OmniClusterType { get; set; }
        public List<Store> Stores { get; set; }
    }
}
