/*
 * Carries the header of one sale, tagged "Sale": a byte type, store, category code, customer
 * document, number, date and time, and totals. It also holds a cancel flag, terminal, serie and
 * salesman. Items, payments and item-salesman rows repeat its store code, store document, sale
 * date, sale number, terminal code and serie number. SaleDate is nullable, while DateTime is not.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Galritec.Client
{
    [DomainName("Sale")]
    public class SaleRequest
    {
        public byte SaleType { get; set; }

        public string StoreCode { get; set; }

        public string StoreDocument { get; set; }

        public string SaleCategoryCode { get; set; }

        public string CustomerDocument { get; set; }

        public DateTime? SaleDate { get; set; }

        public string SaleNumber { get; set; }

        public decimal TotalQuantity { get; set; }

        public decimal Subtotal { get; set; }

        public bool Cancel { get; set; }

        public DateTime DateTime { get; set; }

        public decimal Discount { get; set; }

        public decimal Increase { get; set; }

        public decimal Freight { get; set; }

        public decimal Total { get; set; }

        public decimal LoyaltyTotal { get; set; }

        public bool? GalritecVitrineSale { get; set; }

        public string TerminalCode { get; set; }
        public string SerieNumber { get; set; }
        public string SalesmanCode { get; set; }
    }
}
