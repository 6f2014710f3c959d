/*
 * Result type holding ServiceItem entries under Products, null until assigned.
 */
using System.Collections.Generic;

namespace Galritec.Model
{
    public class GetOperatorProductResult : GalritecApiResult
    {
        public List<ServiceItem> Products { get; set; }
    }
}
