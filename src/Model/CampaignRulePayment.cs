/*
 * Sets one payment condition for a campaign. It combines a payment type, a CardBin string, a
 * minimum value and percent, and an optional installment range, with Exclude as a separate flag on
 * the same row. The installment bounds are nullable bytes, so each one is either unset or in the
 * range 0–255.
 */
namespace Galritec.Model
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    public class CampaignRulePayment
    {
        [Key]
        public int Id { get; set; }
        public int CampaignId { get; set; }
        public PaymentTypeEnum PaymentType { get; set; }
        public string CardBin { get; set; }
        public decimal MinimumValue { get; set; }
        public decimal MinimumPercent { get; set; }
        public Nullable<byte> MinimumInstallments { get; set; }
        public Nullable<byte> MaxInstallments { get; set; }
        public bool Exclude { get; set; }
        public Nullable<bool> CurrentPaymentDiscountOnly { get; set; }
    
        [System.ComponentModel.DataAnnotations.Schema.InversePropertyAttribute("CampaignRulePayment")]
        [System.ComponentModel.DataAnnotations.Schema.ForeignKeyAttribute("CampaignId")]
        public virtual Campaign Campaign { get; set; }
    }
}
