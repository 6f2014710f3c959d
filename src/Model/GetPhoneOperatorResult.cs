/*
 * Result type holding ServiceItem entries under Operators, null until assigned.
 */
using System.Collections.Generic;

namespace Galritec.Model
{
    public class GetPhoneOperatorResult : GalritecApiResult
    {
        public List<ServiceItem> Operators { get; set; }
    }
}
