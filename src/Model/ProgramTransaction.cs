/*
 * Entity for one loyalty point movement under a program. It records credit, debit and redeemed
 * points, the transaction type, and validity and expiration dates, and it can be linked to a sale.
 * It also carries confirmed, pending, cancel, expired and uploaded flags, a server id and a retry
 * count. ForeignKey binds the program, sale and tenant navigations to their id columns.
 * InverseProperty pairs each navigation with the ProgramTransaction collection on the other side,
 * which LoyaltyProgram and Sale declare.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace Galritec.Model
{
    public class ProgramTransaction
    {
        /// <summary>
        /// The collections start empty, so promo codes and activations can be added to a new
        /// instance directly.
        /// </summary>
        public ProgramTransaction()
        {
            this.CampaignRulePromoCode = new HashSet<CampaignRulePromoCode>();
            this.CampaignActivation = new HashSet<CampaignActivation>();
        }

        [Key()]
        [Column(TypeName = "integer")]
        public int Id { get; set; }

        public int TenantId { get; set; }

        public int LoyaltyProgramId { get; set; }
        public string StoreCode { get; set; }
        
        /// <summary>
        /// Nullable, so a transaction can exist without a sale, and the Sale navigation bound to
        /// this column is then null.
        /// </summary>
        public Nullable<int> SaleId { get; set; }
        public string SalesmanCode { get; set; }
        
        public System.DateTime DateTime { get; set; }
        public decimal CreditPoints { get; set; }
        public decimal DebitPoints { get; set; }
        public string TransactionNumber { get; set; }

        public TransactionTypeEnum TransactionType { get; set; }
        
        public bool Expired { get; set; }
        public System.DateTime ExpirationDate { get; set; }
        public System.DateTime ValidDate { get; set; }
        public decimal RedeemedPoints { get; set; }
        
        public bool Confirmed { get; set; }
        public bool Pending { get; set; }
        public bool Cancel { get; set; }
        public string CustomerDocument { get; set; }
        public string OfflineToken { get; set; }
        public bool Uploaded { get; set; }
        /// <summary>
        /// Nullable, so null means no server transaction id is held.
        /// </summary>
        public Nullable<int> ServerTransactionId { get; set; }
        public int Retries { get; set; }
        [InversePropertyAttribute("ProgramTransaction")]
        [ForeignKeyAttribute("LoyaltyProgramId")]
        public virtual LoyaltyProgram LoyaltyProgram { get; set; }
        [InversePropertyAttribute("ProgramTransaction")]
        [ForeignKeyAttribute("SaleId")]
        public virtual Sale Sale { get; set; }
        [InversePropertyAttribute("ProgramTransaction")]
        [ForeignKeyAttribute("TenantId")]
        public virtual Tenant Tenant { get; set; }
        public virtual ICollection<CampaignRulePromoCode> CampaignRulePromoCode { get; set; }
        public virtual ICollection<CampaignActivation> CampaignActivation { get; set; }
    }
}
