/*
 * One scale entry for a campaign: an activation quantity, an optional minimum value, and a
 * discount value, percent and final value, linked to Campaign.CampaignBenefitScale by CampaignId.
 */
namespace Galritec.Model
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class CampaignBenefitScale
    {
        [Key]
        public int Id { get; set; }
        public int CampaignId { get; set; }
        public decimal ActivationQuantity { get; set; }
        public Nullable<decimal> MinimumValue { get; set; }
        public decimal DiscountValue { get; set; }
        public decimal DiscountPercent { get; set; }
        public decimal FinalValue { get; set; }


        [System.ComponentModel.DataAnnotations.Schema.InversePropertyAttribute("CampaignBenefitScale")]
        [System.ComponentModel.DataAnnotations.Schema.ForeignKeyAttribute("CampaignId")]
        public virtual Campaign Campaign { get; set; }
    }
}
