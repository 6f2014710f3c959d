/*
 * Records a customer's membership in a loyalty program, with a redeem parity, a Loyal flag and a
 * current category, keyed by program and customer together.
 */
namespace Galritec.Model
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class CustomerLoyalty
    {
        
        public CustomerLoyalty() {
        }
        
        /// <summary>
        /// Composite key: Column Order puts LoyaltyProgramId first and CustomerId second, so each
        /// customer can appear once per program, and a second row with the same pair would violate
        /// the key.
        /// </summary>
        [Key]
        [Column(Order = 1)]
        public int LoyaltyProgramId { get; set; }

        [Key]
        [Column(Order = 2)]
        public int CustomerId { get; set; }
        public string CustomerDocument { get; set; }
        public Nullable<decimal> RedeemParity { get; set; }
        public bool Loyal { get; set; }
        public Nullable<int> CurrentCategoryId { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.InversePropertyAttribute("CustomerLoyalty")]
        [System.ComponentModel.DataAnnotations.Schema.ForeignKeyAttribute("LoyaltyProgramId")]
        public virtual LoyaltyProgram LoyaltyProgram { get; set; }
        public int TenantId { get; set; }
    }
}
