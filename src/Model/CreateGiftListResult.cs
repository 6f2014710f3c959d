/*
 * Reply to creating a gift list, with the new list's id.
 */
namespace Galritec.Model
{
    public class CreateGiftListResult : GalritecApiResult
    {
        public int GiftListId { get; set; }
    }
}
