/*
 * One black-list entry for a campaign, holding a document, a product code or a grouping id, with
 * BlackListType classifying the entry and TenantId scoping it. GroupingId has no navigation, so
 * unlike rule rows this entry does not appear in any CampaignGrouping collection.
 */
namespace Galritec.Model
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class CampaignBlackList
    {
        [Key]
        [Column(TypeName="integer")]
        public int Id { get; set; }
        public int CampaignId { get; set; }
        public string Document { get; set; }
        public BlackListTypeEnum BlackListType { get; set; }
        public string ProductCode { get; set; }
        public Nullable<int> GroupingId { get; set; }
        public int TenantId { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.InversePropertyAttribute("CampaignBlackList")]
        [System.ComponentModel.DataAnnotations.Schema.ForeignKeyAttribute("CampaignId")]
        public virtual Campaign Campaign { get; set; }
    }
}
