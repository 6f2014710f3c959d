/*
 * Ties a campaign to a store named by StoreCode, by StoreId or through a CampaignGrouping via
 * GroupingId. StoreId has no navigation, while the grouping loads into CampaignGrouping and is
 * listed in CampaignGrouping.CampaignRuleStore.
 */
namespace Galritec.Model
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    public class CampaignRuleStore
    {
        [Key]
        public int Id { get; set; }
        public int CampaignId { get; set; }
        public string StoreCode { get; set; }
        public Nullable<int> StoreId { get; set; }
        public Nullable<int> GroupingId { get; set; }


        [System.ComponentModel.DataAnnotations.Schema.InversePropertyAttribute("CampaignRuleStore")]
        [System.ComponentModel.DataAnnotations.Schema.ForeignKeyAttribute("CampaignId")]
        public virtual Campaign Campaign { get; set; }
        
        [System.ComponentModel.DataAnnotations.Schema.InversePropertyAttribute("CampaignRuleStore")]
        [System.ComponentModel.DataAnnotations.Schema.ForeignKeyAttribute("GroupingId")]
        public virtual CampaignGrouping CampaignGrouping { get; set; }
    }
}
