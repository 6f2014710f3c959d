/*
 * Request naming a pre-sale id and a decimal point amount, with fractions allowed.
 */
namespace Galritec.Model
{
    public class LoyaltyRedeemPointsRequest
    {
        public int PreSaleId { get; set; }

        public decimal Points { get; set; }
    }
}
