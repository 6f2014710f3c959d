/*
 * Result returning one integer CreditId besides the base result fields.
 */
namespace Galritec.Model
{
    public class RequestPhoneCreditResult : GalritecApiResult
    {
        public int CreditId { get; set; }
    }
}
