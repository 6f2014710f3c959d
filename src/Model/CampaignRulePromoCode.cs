/*
 * Holds one promo code string for a campaign, with an optional link to a ProgramTransaction
 * through UsedTransactionId and an optional CustomerId. A null UsedTransactionId leaves the
 * ProgramTransaction navigation empty. UsedPending is a separate non-nullable flag that starts as
 * false.
 */
namespace Galritec.Model
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class CampaignRulePromoCode
    {
        [Key]
        public int Id { get; set; }
        public int CampaignId { get; set; }
        public string Promocode { get; set; }
        public Nullable<int> UsedTransactionId { get; set; }
        public Nullable<int> CustomerId { get; set; }
        public bool UsedPending { get; set; }
        
        [System.ComponentModel.DataAnnotations.Schema.InversePropertyAttribute("CampaignRulePromoCode")]
        [System.ComponentModel.DataAnnotations.Schema.ForeignKeyAttribute("CampaignId")]
        public virtual Campaign Campaign { get; set; }
        
        /// <summary>
        /// InverseProperty pairs this with a CampaignRulePromoCode collection on
        /// ProgramTransaction.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.InversePropertyAttribute("CampaignRulePromoCode")]
        [System.ComponentModel.DataAnnotations.Schema.ForeignKeyAttribute("UsedTransactionId")]
        public virtual ProgramTransaction ProgramTransaction { get; set; }
    }
}
