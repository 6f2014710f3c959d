/*
 * Reply to a query for campaigns, listing the active ones found.
 */
using System.Collections.Generic;

namespace Galritec.Model
{
    public class AvailableCampaignResult : GalritecApiResult
    {
        public List<ActiveCampaignInfo> Campaigns { get; set; }
    }
}
