/*
 * Reply with a job and flags allowing pre-sales and gift lists.
 */
namespace Galritec.Model
{
    public class ConectaPermissionResult : GalritecApiResult
    {
        public JobEnum Job { get; set; }

        public bool AllowPreSale { get; set; }

        public bool AllowGiftList { get; set; }
    }
}
