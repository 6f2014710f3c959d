/*
 * Entity for one payment on a sale, linked by SaleId and numbered by PaymentNumber, recording its
 * type, date, value, an optional installment count and a source payment code.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace Galritec.Model
{
    public class SalePayment
    {
        [Key()]
        [Column(TypeName = "integer")]
        public int Id { get; set; }

        public int SaleId { get; set; }

        public short PaymentNumber { get; set; }

        public PaymentTypeEnum PaymentType { get; set; }

        public System.DateTime Date { get; set; }

        public decimal Value { get; set; }

        /// <summary>
        /// Declared as byte?, so the installment count is null or a value from 0 to 255.
        /// </summary>
        public byte? Installments { get; set; }
        public string SourcePaymentCode { get; set; }
        [InversePropertyAttribute("SalePayment")]
        [ForeignKeyAttribute("SaleId")]
        public virtual Sale Sale { get; set; }
    }
}
