/*
 * Describes a product benefit of a campaign. The product can be named by code, reference, NCM
 * code, product id, any of five category ids or a CampaignGrouping, and all of these are optional,
 * so a row may set several of them or none. Campaign and the grouping are reached through
 * InverseProperty pairs with the matching collections on those classes.
 */
namespace Galritec.Model
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class CampaignBenefitProduct
    {
        [Key]
        public int Id { get; set; }
        public int CampaignId { get; set; }
        public string ProductCode { get; set; }
        public string ReferenceCode { get; set; }
        public string NcmCode { get; set; }
        public Nullable<int> GroupingId { get; set; }
        public decimal Quantity { get; set; }
        public Nullable<bool> PromotionalItem { get; set; }
        public string PromotionalDescription { get; set; }
        public Nullable<int> Category1Id { get; set; }
        public Nullable<int> Category2Id { get; set; }
        public Nullable<int> Category3Id { get; set; }
        public Nullable<int> Category4Id { get; set; }
        public Nullable<int> Category5Id { get; set; }
        public Nullable<decimal> DiscountPercent { get; set; }
        public Nullable<bool> Cumulative { get; set; }
        public Nullable<short> CumulativeCount { get; set; }
        public Nullable<decimal> FinalValue { get; set; }
        public Nullable<int> ProductId { get; set; }
        
        [System.ComponentModel.DataAnnotations.Schema.InversePropertyAttribute("CampaignBenefitProduct")]
        [System.ComponentModel.DataAnnotations.Schema.ForeignKeyAttribute("CampaignId")]
        public virtual Campaign Campaign { get; set; }
        
        /// <summary>
        /// Despite its name, this holds the whole CampaignGrouping entity, loaded through
        /// GroupingId and listed in CampaignGrouping.CampaignBenefitProduct.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.InversePropertyAttribute("CampaignBenefitProduct")]
        [System.ComponentModel.DataAnnotations.Schema.ForeignKeyAttribute("GroupingId")]
        public virtual CampaignGrouping GroupingName { get; set; }
    }
}
