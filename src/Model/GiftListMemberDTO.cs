/*
 * Member record holding its own id, the owning gift list id, a name and an email.
 */
namespace Galritec.Model
{
    public class GiftListMemberDTO
    {
        public int GiftListMemberId { get; set; }
        public int GiftListId { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
    }
}
