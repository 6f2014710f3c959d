namespace Galritec.Model
{
    public class AddCustomerToCampaignRulesRequest
    {
    }
}
