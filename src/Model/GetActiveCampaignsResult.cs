/*
 * Paged result whose constructor starts Campaigns as an empty list, so the list is not null unless
 * someone reassigns it.
 */
using System.Collections.Generic;

namespace Galritec.Model
{
    public class GetActiveCampaignsResult : ApiPageResult
    {
        public GetActiveCampaignsResult()
        {
            Campaigns = new List<ActiveCampaignInfo>();
        }


        public List<ActiveCampaignInfo> Campaigns { get; set; }
    }
}
