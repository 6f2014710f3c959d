/*
 * Sets one cart condition for a campaign. It names products by code, reference, NCM code, product
 * id, five category ids or a grouping, and adds a decimal Quantity plus the Exclude and optional
 * ExcludeFromBenefit flags. Its product identifiers mirror CampaignBenefitProduct, and both
 * classes reach CampaignGrouping through a navigation named GroupingName.
 */
namespace Galritec.Model
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    public class CampaignRuleShoppingCart
    {
        [Key]
        public int Id { get; set; }
        public int CampaignId { get; set; }
        public string ProductCode { get; set; }
        public string ReferenceCode { get; set; }
        public string NcmCode { get; set; }
        public Nullable<int> GroupingId { get; set; }
        /// <summary>
        /// A decimal, so fractional amounts such as 1.5 can be stored.
        /// </summary>
        public decimal Quantity { get; set; }
        public bool Exclude { get; set; }
        public Nullable<int> Category1Id { get; set; }
        public Nullable<int> Category2Id { get; set; }
        public Nullable<int> Category3Id { get; set; }
        public Nullable<int> Category4Id { get; set; }
        public Nullable<int> Category5Id { get; set; }
        public Nullable<int> ProductId { get; set; }
        public Nullable<bool> ExcludeFromBenefit { get; set; }


        [System.ComponentModel.DataAnnotations.Schema.InversePropertyAttribute("CampaignRuleShoppingCart")]
        [System.ComponentModel.DataAnnotations.Schema.ForeignKeyAttribute("CampaignId")]
        public virtual Campaign Campaign { get; set; }
        
        [System.ComponentModel.DataAnnotations.Schema.InversePropertyAttribute("CampaignRuleShoppingCart")]
        [System.ComponentModel.DataAnnotations.Schema.ForeignKeyAttribute("GroupingId")]
        public virtual CampaignGrouping GroupingName { get; set; }
    }
}
