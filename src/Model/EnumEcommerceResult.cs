/*
 * Reply listing e-commerce orders as EnumEcommerceItem entries.
 */
using System.Collections.Generic;

namespace Galritec.Model
{
    public class EnumEcommerceResult : GalritecApiResult
    {
        public List<EnumEcommerceItem> Requests { get; set; }
    }
}
