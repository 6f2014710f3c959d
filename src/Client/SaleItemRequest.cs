/*
 * Carries one line of a sale, tagged "SaleItem". Store code, store document, sale date, sale
 * number, terminal code and serie number repeat the sale's own values. The product is given by
 * code and barcode, and quantity, price, value and cancel fields describe the line. SaleDate may
 * be null, while the money values are required decimals.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Galritec.Client
{
    [DomainName("SaleItem")]
    public class SaleItemRequest
    {
        public string StoreCode { get; set; }

        public string StoreDocument { get; set; }

        public DateTime? SaleDate { get; set; }

        public string SaleNumber { get; set; }

        public string SalesmanCode { get; set; }

        public decimal Quantity { get; set; }

        public decimal Price { get; set; }

        public bool Cancel { get; set; }

        public decimal ItemRepresentation { get; set; }

        public decimal ItemValue { get; set; }

        public decimal EffectiveValue { get; set; }

        public string ProductCode { get; set; }

        public string ProductBarcode { get; set; }

        public string ProductClassification { get; set; }

        public string ItemNumber { get; set; }
        public string TerminalCode { get; set; }
        public string SerieNumber { get; set; }
    }
}
