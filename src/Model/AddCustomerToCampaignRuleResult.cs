/*
 * Reply to adding a customer to campaigns, with only the base result fields.
 */
namespace Galritec.Model
{
    public class AddCustomerToCampaignRuleResult : GalritecApiResult
    {
    }
}
