namespace Galritec.Model
{
    public class LoyaltyRedeemPointsResult : GalritecApiResult
    {
    }
}
