/*
 * Result type holding a list of GiftListDTO entries, null until assigned.
 */
using System.Collections.Generic;

namespace Galritec.Model
{
    public class GetGiftListResult : GalritecApiResult
    {
        public List<GiftListDTO> GiftLists { get; set; }
    }
}
