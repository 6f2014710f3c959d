/*
 * Names a reusable set of item codes, classified by GroupType, that rule and benefit rows point to
 * through their GroupingId. The items themselves live in CampaignGroupingItem. The other four
 * collections are the reverse sides of the GroupingId links in shopping-cart rules, benefit
 * products, customer rules and store rules.
 */
namespace Galritec.Model
{
    using System;
    using System.Collections.Generic;
    
    public class CampaignGrouping
    {
        /// <summary>
        /// Starts all five collections empty so a new grouping can take items at once; no shown
        /// item type overrides Equals, so each set compares by reference.
        /// </summary>
        public CampaignGrouping()
        {
            this.CampaignGroupingItem = new HashSet<CampaignGroupingItem>();
            this.CampaignRuleShoppingCart = new HashSet<CampaignRuleShoppingCart>();
            this.CampaignBenefitProduct = new HashSet<CampaignBenefitProduct>();
            this.CampaignRuleCustomer = new HashSet<CampaignRuleCustomer>();
            this.CampaignRuleStore = new HashSet<CampaignRuleStore>();
        }
    
        [System.ComponentModel.DataAnnotations.KeyAttribute]
        public int Id { get; set; }
        public string Description { get; set; }
        public GroupTypeEnum GroupType { get; set; }
        public Nullable<System.DateTime> CreationDate { get; set; }
        public Nullable<System.DateTime> ChangedDate { get; set; }
        
        public virtual ICollection<CampaignGroupingItem> CampaignGroupingItem { get; set; }
        public virtual ICollection<CampaignRuleShoppingCart> CampaignRuleShoppingCart { get; set; }
        public virtual ICollection<CampaignBenefitProduct> CampaignBenefitProduct { get; set; }
        public virtual ICollection<CampaignRuleCustomer> CampaignRuleCustomer { get; set; }
        public virtual ICollection<CampaignRuleStore> CampaignRuleStore { get; set; }
    }
}
