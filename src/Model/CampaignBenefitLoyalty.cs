/*
 * Adds a loyalty-point benefit to a campaign, storing a fixed points amount and a multiplier as
 * decimals, and links back through CampaignId to Campaign.CampaignBenefitLoyalty.
 */
namespace Galritec.Model
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class CampaignBenefitLoyalty
    {
        [Key]
        public int Id { get; set; }
        public int CampaignId { get; set; }
        public decimal AdditionalPoints { get; set; }
        public decimal AdditionalMultiplier { get; set; }


        [System.ComponentModel.DataAnnotations.Schema.InversePropertyAttribute("CampaignBenefitLoyalty")]
        [System.ComponentModel.DataAnnotations.Schema.ForeignKeyAttribute("CampaignId")]
        public virtual Campaign Campaign { get; set; }
    }
}
