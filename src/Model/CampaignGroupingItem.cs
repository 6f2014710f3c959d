/*
 * One code in a CampaignGrouping, stored as the plain string ItemCode and tied to its grouping by
 * the required CampaignGroupingId, which fills CampaignGrouping.CampaignGroupingItem.
 */
namespace Galritec.Model
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class CampaignGroupingItem
    {
        [Key]
        public int Id { get; set; }
        public int CampaignGroupingId { get; set; }
        public string ItemCode { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.InversePropertyAttribute("CampaignGroupingItem")]
        [System.ComponentModel.DataAnnotations.Schema.ForeignKeyAttribute("CampaignGroupingId")]
        public virtual CampaignGrouping CampaignGrouping { get; set; }
    }
}
