namespace Galritec.Model
{
    public class GiftListMemberDTO
    {
    }
}
