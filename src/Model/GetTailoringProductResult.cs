/*
 * Result type holding ServiceItem entries under Products, like the operator product result.
 */
using System.Collections.Generic;

namespace Galritec.Model
{
    public class GetTailoringProductResult : GalritecApiResult
    {
        public List<ServiceItem> Products { get; set; }
    }
}
