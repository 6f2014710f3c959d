/*
 * Carries one payment of a sale, tagged "SalePayment". It holds the same sale key fields as
 * SaleRequest, a byte payment type, the payment date and value, and a source payment code. Unlike
 * SaleDate, Date is not nullable.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Galritec.Client
{
    [DomainName("SalePayment")]
    public class SalePaymentRequest
    {
        public string StoreCode { get; set; }

        public string StoreDocument { get; set; }

        public DateTime? SaleDate { get; set; }
        
        public string SaleNumber { get; set; }

        public byte PaymentType { get; set; }

        public DateTime Date { get; set; }

        public decimal Value { get; set; }

        public string SourcePaymentCode { get; set; }
        public string TerminalCode { get; set; }
        public string SerieNumber { get; set; }
    }
}
