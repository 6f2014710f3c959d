/*
 * Holds one discount grant for a campaign, which may be tied to a customer and a store, along with
 * the transaction that produced it and the one that used it. Each of these transaction links is
 * stored twice, once as a number string and once as a nullable id, and each has its own pending
 * flag. CustomerId, StoreId and the transaction ids are plain columns without navigation
 * properties, so only Campaign can be loaded from here.
 */
namespace Galritec.Model
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class CampaignBenefitDiscount
    {
        [Key]
        public int Id { get; set; }
        public int CampaignId { get; set; }
        public decimal DiscountValue { get; set; }
        public decimal DiscountPercent { get; set; }
        public decimal DiscountQuantity { get; set; }
        public bool DiscountOnProduct { get; set; }
        public decimal FinalValue { get; set; }
        public string CustomerDocument { get; set; }
        public string StoreCode { get; set; }
        public Nullable<System.DateTime> EndDate { get; set; }
        public Nullable<bool> Cumulative { get; set; }
        /// <summary>
        /// A short, so the count is limited to -32768 to 32767; null leaves it unset.
        /// </summary>
        public Nullable<short> CumulativeCount { get; set; }
        public string SourceTransactionNumber { get; set; }
        public Nullable<bool> SourcePending { get; set; }
        public string UsedTransactionNumber { get; set; }
        public Nullable<bool> UsedPending { get; set; }
        public Nullable<bool> DiscountAverage { get; set; }
        public bool FromClient { get; set; }
        public Nullable<int> CustomerId { get; set; }
        public Nullable<int> UsedTransactionId { get; set; }
        public bool Pending { get; set; }
        public Nullable<int> StoreId { get; set; }
        public Nullable<int> SourceTransactionId { get; set; }
        public Nullable<bool> Expired { get; set; }
        
    
        [System.ComponentModel.DataAnnotations.Schema.InversePropertyAttribute("CampaignBenefitDiscount")]
        [System.ComponentModel.DataAnnotations.Schema.ForeignKeyAttribute("CampaignId")]
        public virtual Campaign Campaign { get; set; }
    }
}
