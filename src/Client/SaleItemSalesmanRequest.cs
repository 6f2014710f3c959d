/*
 * Ties one sale item, tagged "SaleItemSalesman", to its sale by store, date, sale number, item
 * number, terminal and serie number. It carries no salesman code of its own.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Galritec.Client
{
    [DomainName("SaleItemSalesman")]
    public class SaleItemSalesmanRequest
    {
        public string StoreCode { get; set; }

        public string StoreDocument { get; set; }

        public DateTime? SaleDate { get; set; }

        public string SaleNumber { get; set; }
        
        public string ItemNumber { get; set; }

        public string TerminalCode { get; set; }
        public string SerieNumber { get; set; }
    }
}
