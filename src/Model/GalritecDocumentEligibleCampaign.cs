/*
 * Holds a campaign's integer id, name and description, with no behaviour or validation.
 */
namespace Galritec.Model
{
    public class GalritecDocumentEligibleCampaign
    {
        public int CampaignId { get; set; }

        public string Name { get; set; }

        public string CommercialDescription { get; set; }
    }
}
