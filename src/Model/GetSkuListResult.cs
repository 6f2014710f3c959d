/*
 * Result type holding GiftListItemDTO entries under Items, null until assigned.
 */
using System.Collections.Generic;

namespace Galritec.Model
{
    public class GetSkuListResult : GalritecApiResult
    {
        public List<GiftListItemDTO> Items { get; set; }
    }
}
