/*
 * Sets one customer condition for a campaign. The row holds an InformationType, an optional
 * comparison operator and a text InformationValue, plus an optional grouping, loyalty category,
 * customer category and tolerance.
 */
namespace Galritec.Model
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class CampaignRuleCustomer
    {
        [Key]
        public int Id { get; set; }
        public int CampaignId { get; set; }
        public CustomerInformationTypeEnum InformationType { get; set; }
        public Nullable<ComparisonRuleOperatorEnum> ComparisonRuleOperator { get; set; }
        public string InformationValue { get; set; }
        public Nullable<int> GroupingId { get; set; }
        public Nullable<int> LoyaltyCategoryId { get; set; }
        public Nullable<int> Tolerance { get; set; }
        public Nullable<int> CustomerCategoryId { get; set; }

        /// <summary>
        /// Unlike the other navigations, this one has no mapping attributes, so its link to
        /// CampaignId and to Campaign.CampaignRuleCustomer rests on naming convention or other
        /// configuration.
        /// </summary>
        public virtual Campaign Campaign { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.InversePropertyAttribute("CampaignRuleCustomer")]
        [System.ComponentModel.DataAnnotations.Schema.ForeignKeyAttribute("GroupingId")]
        public virtual CampaignGrouping CampaignGrouping { get; set; }
    }
}
