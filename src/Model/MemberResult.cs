/*
 * Result type holding GiftListMemberDTO entries under Members, null until assigned.
 */
using System.Collections.Generic;

namespace Galritec.Model
{
    public class MemberResult : GalritecApiResult
    {
        public List<GiftListMemberDTO> Members { get; set; }
    }
}
