/*
 * Result type holding GiftListDTO entries, the same shape as the gift list result.
 */
using System.Collections.Generic;

namespace Galritec.Model
{
    public class SearchGiftListResult : GalritecApiResult
    {
        public List<GiftListDTO> GiftLists { get; set; }
    }
}
