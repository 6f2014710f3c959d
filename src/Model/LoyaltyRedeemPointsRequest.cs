namespace Galritec.Model
{
    public class LoyaltyRedeemPointsRequest
    {
    }
}
