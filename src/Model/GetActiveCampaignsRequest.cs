/*
 * Extends ApiPageRequest with store, document, description and in-app filters for listing active
 * campaigns.
 */
namespace Galritec.Model
{
    public class GetActiveCampaignsRequest : ApiPageRequest
    {
        public bool OnlyShowInApp { get; set; }
        public string StoreCode { get; set; }

        public string Document { get; set; }

        public string Description { get; set; }
    }
}
