/*
 * Adds no members; it is GalritecApiResult under its own type name.
 */
namespace Galritec.Model
{
    public class LoyaltyProgramProductRedeemResult : GalritecApiResult
    {
    }
}
