/*
 * Entity for a sale header scoped by tenant and store. It holds the sale number, customer
 * document, quantity and money totals, discount and increase, loyalty total and points, and
 * cancel, pending, confirmed and uploaded flags. SaleItem and SalePayment are the other ends of
 * the InverseProperty links on SaleItem.Sale and SalePayment.Sale, both keyed by SaleId.
 * ProgramTransaction pairs with ProgramTransaction.Sale in the same way.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace Galritec.Model
{
    public class Sale
    {
        /// <summary>
        /// Setting the three collections to empty sets lets a sale be built up with items, payments
        /// and point transactions before it is saved.
        /// </summary>
        public Sale()
        {
            this.SalePayment = new HashSet<SalePayment>();
            this.SaleItem = new HashSet<SaleItem>();
            this.ProgramTransaction = new HashSet<ProgramTransaction>();
        }

        [Key()]
        [Column(TypeName = "integer")]
        public int Id { get; set; }

        public int TenantId { get; set; }

        public string CategoryCode { get; set; }
        public SaleTypeEnum SaleType { get; set; }
        public string StoreCode { get; set; }

        /// <summary>
        /// SaleDate is nullable, while the DateTime property below is required.
        /// </summary>
        public DateTime? SaleDate { get; set; }
        public string CustomerDocument { get; set; }
        public string SaleNumber { get; set; }

        public decimal TotalQuantity { get; set; }

        public decimal Subtotal { get; set; }
        public bool Cancel { get; set; }

        public bool? Pending { get; set; }
        public bool? Confirmed { get; set; }

        public DateTime DateTime { get; set; }
        public decimal Discount { get; set; }
        public decimal Increase { get; set; }

        public decimal Total { get; set; }

        public decimal LoyaltyTotal { get; set; }

        public decimal? DebitPoints { get; set; }

        public decimal? CampaignDiscount { get; set; }

        public string TransactionNumber { get; set; }
        public string TerminalCode { get; set; }
        public bool? Uploaded { get; set; }
        public int? ServerSaleId { get; set; }

        public int Retries { get; set; }
        public string SerieNumber { get; set; }

        public string PreSaleNumber { get; set; }

        public virtual ICollection<SalePayment> SalePayment { get; set; }
        public virtual ICollection<SaleItem> SaleItem { get; set; }
        public virtual ICollection<ProgramTransaction> ProgramTransaction { get; set; }

        [InversePropertyAttribute("Sale")]
        [ForeignKeyAttribute("TenantId")]
        public virtual Tenant Tenant { get; set; }
    }
}
