using System;

namespace Galritec.Model
{
    public class CuponIxmetotionResult : ApiPageResult
    {
        public int CampaignGroupingItemId { get; set; }

        public int CouponUsageControlId { get; set; }

        public string Coupon { get; set; }

        public bool Pending { get; set; }

        /// <summary>
        /// Nullable, so a result may carry no ixmetotion time.
        /// </summary>
        public DateTime? ReservedAt { get; set; }
    }
}
