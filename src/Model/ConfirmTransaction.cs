/*
 * Entity row that pairs a store's transaction number with a sale number, scoped by tenant, and
 * holds confirm and cancel flags, an optional timestamp and a retry counter.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace Galritec.Model
{
    public class ConfirmTransaction
    {
        public ConfirmTransaction()
        {
        }

        /// <summary>
        /// Key makes Id the primary key, and Column sets its database type to integer.
        /// </summary>
        [Key()]
        [Column(TypeName = "integer")]
        public int Id { get; set; }
        public int TenantId { get; set; }
        public string StoreCode { get; set; }
        public string TransactionNumber { get; set; }
        public bool Confirm { get; set; }
        public bool Cancel { get; set; }
        /// <summary>
        /// Nullable, so a row can exist without a recorded timestamp.
        /// </summary>
        public Nullable<System.DateTime> DateTime { get; set; }
        public int Retries { get; set; }
        public string SaleNumber { get; set; }
    }
}
