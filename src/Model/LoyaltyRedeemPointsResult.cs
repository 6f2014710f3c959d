/*
 * Result returning one SalePayment, null unless the sender sets it.
 */
namespace Galritec.Model
{
    public class LoyaltyRedeemPointsResult : GalritecApiResult
    {
        public SalePayment Payment { get; set; }
    }
}
