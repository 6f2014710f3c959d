/*
 * Maps a promo code granted as a campaign benefit. It is tied to its Campaign through CampaignId,
 * and optionally to a customer and to a source transaction.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Galritec.Model
{
    public class CampaignBenefitPromocode
    {
        [Key]
        public int Id { get; set; }

        public int CampaignId { get; set; }

        public string Promocode { get; set; }

        /// <summary>
        /// CustomerId and SourceTransactionId are nullable, and the document and number strings are
        /// stored alongside them independently.
        /// </summary>
        public int? CustomerId { get; set; }

        public string CustomerDocument { get; set; }

        public int? SourceTransactionId { get; set; }

        public string SourceTransactionNumber { get; set; }

        public bool SourcePending { get; set; }

        #region Relationships

        [ForeignKey("CampaignId")]
        [InverseProperty("CampaignBenefitPromocode")]
        public virtual Campaign Campaign { get; set; }

        #endregion
    }
}
