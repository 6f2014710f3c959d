/*
 * Groups sales with their categories, items, payments and item-salesman rows in five lists. The
 * constructor creates all five empty. Items, payments and item-salesman rows repeat their sale's
 * store code, store document, sale date, sale number, terminal code and serie number.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Galritec.Client
{
	public class IntegradorSaleRequest
	{
		public IntegradorSaleRequest()
		{
			this.Sale = new List<SaleRequest>();
			this.SaleCategory = new List<SaleCategoryRequest>();
			this.SaleItem = new List<SaleItemRequest>();
			this.SalePayment = new List<SalePaymentRequest>();
			this.SaleItemSalesman = new List<SaleItemSalesmanRequest>();
		}

		public List<SaleRequest> Sale { get; set; }

		public List<SaleCategoryRequest> SaleCategory { get; set; }

		public List<SaleItemRequest> SaleItem { get; set; }

		public List<SalePaymentRequest> SalePayment { get; set; }

		public List<SaleItemSalesmanRequest> SaleItemSalesman { get; set; }
	}
}
