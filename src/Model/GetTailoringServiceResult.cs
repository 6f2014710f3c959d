/*
 * Result type holding ServiceItem entries under Services, null until assigned.
 */
using System.Collections.Generic;

namespace Galritec.Model
{
    public class GetTailoringServiceResult : GalritecApiResult
    {
        public List<ServiceItem> Services { get; set; }
    }
}
