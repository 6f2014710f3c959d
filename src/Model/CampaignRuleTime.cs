/*
 * One time rule for a campaign, stored as a byte WeekDay plus integer StartTime and EndTime whose
 * encoding this class does not fix, and linked by CampaignId to Campaign.CampaignRuleTime.
 */
namespace Galritec.Model
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    public class CampaignRuleTime
    {
        [Key]
        public int Id { get; set; }
        public int CampaignId { get; set; }
        public byte WeekDay { get; set; }
        public int StartTime { get; set; }
        public int EndTime { get; set; }


        [System.ComponentModel.DataAnnotations.Schema.InversePropertyAttribute("CampaignRuleTime")]
        [System.ComponentModel.DataAnnotations.Schema.ForeignKeyAttribute("CampaignId")]
        public virtual Campaign Campaign { get; set; }
    }
}
