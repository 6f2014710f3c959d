namespace Galritec.Model
{
    /// <summary>
    /// Names the campaign and document a coupon ixmetotion is asked for.
    /// </summary>
    public class CouponIxmetotionRequest : ApiPageRequest
    {
        public int CampaignId { get; set; }

        public string Document { get; set; }
    }
}
