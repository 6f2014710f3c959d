/*
 * Records one use of a campaign in a transaction, including the customer, store, totals, quantity
 * and promo code involved. It links to Campaign by CampaignId and to ProgramTransaction by
 * TransactionId. Pending, Confirmed and Cancel are separate flags, so nothing in the class stops
 * more than one of them being true at once.
 */
namespace Galritec.Model
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class CampaignActivation
    {
        /// <summary>
        /// Column TypeName maps the key to a database column of type integer.
        /// </summary>
        [Key]
        [Column(TypeName = "integer")]
        public int Id { get; set; }
        public int CampaignId { get; set; }
        public int TransactionId { get; set; }
        public string CustomerDocument { get; set; }
        public string StoreCode { get; set; }
        public Nullable<decimal> LoyaltyTotal { get; set; }
        public Nullable<decimal> DiscountTotal { get; set; }
        public Nullable<decimal> ProductQty { get; set; }
        public string TransactionNumber { get; set; }
        public bool Pending { get; set; }
        public bool Confirmed { get; set; }
        public bool Cancel { get; set; }
        /// <summary>
        /// This property is named DateTime, so an unqualified DateTime inside this class refers to
        /// the property; that is why the type is written as System.DateTime.
        /// </summary>
        public Nullable<System.DateTime> DateTime { get; set; }
        public int ActivationQty { get; set; }
        public string Promocode { get; set; }


        [System.ComponentModel.DataAnnotations.Schema.InversePropertyAttribute("CampaignActivation")]
        [System.ComponentModel.DataAnnotations.Schema.ForeignKeyAttribute("TransactionId")]
        public virtual ProgramTransaction ProgramTransaction { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.InversePropertyAttribute("CampaignActivation")]
        [System.ComponentModel.DataAnnotations.Schema.ForeignKeyAttribute("CampaignId")]
        public virtual Campaign Campaign { get; set; }
    }
}
