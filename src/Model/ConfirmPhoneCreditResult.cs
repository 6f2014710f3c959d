/*
 * Reply to confirming a phone credit, with the receipt text.
 */
namespace Galritec.Model
{
    public class ConfirmPhoneCreditResult : GalritecApiResult
    {
        public string Receipt { get; set; }
    }
}
