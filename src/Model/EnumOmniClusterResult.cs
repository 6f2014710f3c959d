/*
 * Lists orders with the same EnumEcommerceItem shape as EnumEcommerceResult.
 */
using System.Collections.Generic;

namespace Galritec.Model
{
    public class EnumOmniClusterResult : GalritecApiResult
    {
        public List<EnumEcommerceItem> Requests { get; set; }
    }
}
