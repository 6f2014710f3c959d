/*
 * Result describing one pre-sale: customer data, store and salesman codes, state, discount and
 * total, plus item and payment lists.
 */
using System.Collections.Generic;

namespace Galritec.Model
{
    public class PreSaleResult : GalritecApiResult
    {
        /// <summary>
        /// A nested ConsultaClienteResult, null unless filled; CustomerId and CustomerDocument sit
        /// beside it as separate fields.
        /// </summary>
        public ConsultaClienteResult ConsultaCliente { get; set; }

        public string CustomerDocument { get; set; }

        public int CustomerId { get; set; }

        public string StoreCode { get; set; }

        public int Id { get; set; }

        public string PreSaleNumber { get; set; }

        public int SaleCategoryId { get; set; }

        public string SalesmanCode { get; set; }

        public SaleStateEnum SaleState { get; set; }

        public decimal Discount { get; set; }

        public decimal Total { get; set; }

        public List<SaleItem> Items { get; set; }

        public List<SalePayment> Payments { get; set; }
    }
}
