/*
 * Names a customer by document and the ids of the campaigns to add them to.
 */
using System.Collections.Generic;

namespace Galritec.Model
{
    public class AddCustomerToCampaignRulesRequest
    {
        public string Document { get; set; }

        public List<int> CampaignIds { get; set; }
    }
}
