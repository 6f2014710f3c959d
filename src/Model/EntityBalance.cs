/*
 * Plain record of one entity's balance within a tenant and loyalty program, with balances and
 * values each split into current and reserved amounts.
 */
using System;

namespace Galritec.Model
{
    public class EntityBalance
    {
        public int TenantId { get; set; }
        public int LoyaltyProgramId { get; set; }
        public int EntityId { get; set; }
        public decimal CurrentBalance { get; set; }
        public decimal ReservedBalance { get; set; }
        public decimal CurrentValue { get; set; }
        public decimal ReservedValue { get; set; }
        /// <summary>
        /// All three dates are nullable, so null means the date was not set.
        /// </summary>
        public DateTime? NextExpirationDate { get; set; }
        public DateTime? CreationDate { get; set; }
        public DateTime? LastUpdateDate { get; set; }
    }
}
