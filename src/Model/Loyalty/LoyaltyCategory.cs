/*
 * Loyalty program category with a required MinimumPoints, while MinimumValue and RedeemParity are
 * nullable and may be absent.
 */
namespace Galritec.Model.Loyalty
{
    public class LoyaltyCategory
    {
        public int Id { get; set; }
        public int LoyaltyProgramId { get; set; }
        public string CategoryName { get; set; }
        public decimal MinimumPoints { get; set; }
        public decimal? MinimumValue { get; set; }
        public decimal? RedeemParity { get; set; }
    }
}
