/*
 * Entity describing a tenant's loyalty program: its validity dates, credit and redeem settings,
 * point lifetime and an optional store group, with collections of the transactions, campaigns,
 * customer links and excluded sale categories that belong to it. The constructor gives each
 * collection an empty HashSet, so children can be added to a new program without null checks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
namespace Galritec.Model
{
    public class LoyaltyProgram
    {
        public LoyaltyProgram()
        {
            this.ProgramTransaction = new HashSet<ProgramTransaction>();
            this.Campaign = new HashSet<Campaign>();
            this.CustomerLoyalty = new HashSet<CustomerLoyalty>();
            this.LoyaltySaleCategoryException = new HashSet<LoyaltySaleCategoryException>();
        }

        [Key()]
        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// StartDate and EndDate are both nullable, so either bound may be absent.
        /// </summary>
        public Nullable<System.DateTime> StartDate { get; set; }
        public Nullable<System.DateTime> EndDate { get; set; }
        public decimal CreditMinimum { get; set; }
        public CreditModelEnum CreditModel { get; set; }
        public TargetEnum Target { get; set; }
        public bool DebitOnReturn { get; set; }
        public Nullable<bool> AllowCredit { get; set; }
        public Nullable<bool> AllowRedeem { get; set; }
        public System.DateTime CreationDate { get; set; }
        public Nullable<System.DateTime> ChangedDate { get; set; }
        public decimal RedeemParity { get; set; }
        public Nullable<bool> RequestTokenOnRedeem { get; set; }
        public string Pin { get; set; }
        public int PointLifeTime { get; set; }
        /// <summary>
        /// Nullable, so a program need not be tied to a store group.
        /// </summary>
        public System.Int32? StoreGroupId { get; set; }
        public int TenantId { get; set; }
        public Nullable<bool> ExpiresNotUsed { get; set; }
        public Nullable<bool> DisableCampaignOnRedeem { get; set; }
        public virtual ICollection<ProgramTransaction> ProgramTransaction { get; set; }
        public virtual ICollection<Campaign> Campaign { get; set; }
        public virtual ICollection<CustomerLoyalty> CustomerLoyalty { get; set; }
        public virtual ICollection<LoyaltySaleCategoryException> LoyaltySaleCategoryException { get; set; }
    }
}
