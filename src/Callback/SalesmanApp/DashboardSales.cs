/*
 * Holds the sales-related payloads returned to the salesman app: per-day sales, hourly sales,
 * product rankings and hierarchy lists, each wrapped in a GalritecApiResult subclass. SalesmanSale
 * derives its goal percentage and a converted date on every read instead of storing them.
 * KeyValueInfo is the shared id-and-text pair that the dashboard and user types use for feedback
 * and preference lists.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Galritec.Model;

namespace Galritec.Callback.SalesmanApp
{
	public class GetSalesmanSalesResult : GalritecApiResult
	{
		public List<SalesmanSale> Sales { get; set; }
		public List<SalesmanHourlySale> HourlySales { get; set; }
	}

	public class GetHierarchySalesResult : GalritecApiResult
	{
		public string UserHierarchyInfoTitle { get; set; }
		public List<UserHierarchyInfo> HierarchyList { get; set; }
	}

	public class GetRankingProductResult : GalritecApiResult
	{
		public List<SalesmanProductRanking> ProductRanking { get; set; }
	}

	public class KeyValueInfo
	{
		public int Id { get; set; }
		public string Description { get; set; }
	}

	public class SalesmanSale
	{

		public string StoreName { get; set; }
		public DateTime Date { get; set; }
		public decimal Sales { get; set; }
		public int SalesQty { get; set; }
		public decimal Goal { get; set; }
		/// <summary>
		/// Computes Sales / Goal * 100 on every read, so 300 against 400 gives 75. It returns 0 for
		/// a zero goal to avoid a DivideByZeroException.
		/// </summary>
		public decimal SalesGoalPercent
		{
			get
			{
				if (this.Goal != 0)
					return this.Sales / this.Goal * 100;

				return 0;
			}
		}
		/// <summary>
		/// Not stored: each read passes Date through DateTimeBrazil.FromUTC. Changing Date changes
		/// this value, and the result is nullable even though Date is not.
		/// </summary>
		public DateTime? UTCDate
		{
			get
			{
				return DateTimeBrazil.FromUTC(this.Date);
			}
		}

		public decimal SalesDaily { get; set; }

		public decimal SalesMonthly { get; set; }

	}

	public class SalesmanHourlySale
	{

		public string StoreName { get; set; }
		public int Hour { get; set; }
		public decimal Sales { get; set; }
	}

	public class SalesmanProductRanking
	{
		public int ProductId { get; set; }

		public int BarcodeId { get; set; }
		public string UrlPhoto { get; set; }
		public string ProductCode { get; set; }
		public string ProductDescription { get; set; }
		public decimal Quantity { get; set; }
		public decimal Sales { get; set; }
		/// <summary>
		/// A byte, so rankings are limited to 0 to 255.
		/// </summary>
		public byte Ranking { get; set; }
		public string PhotoMedium { get; set; }
		public string PhotoLarge { get; set; }

        public string StoreName { get; set; }
        public DateTime? SaleDate { get; set; }
	}
}
