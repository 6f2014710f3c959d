/*
 * Holds the data a salesman app dashboard shows, as two result types that both extend
 * GalritecApiResult. Both carry same-day and month-to-date sales and goals, and each computes its
 * own goal percentages on read. Those percentages return 0 instead of dividing when the goal is
 * zero. GetDashboardInfoResult also bundles sales lists, hourly sales, product ranking and
 * hierarchy data. GetDashboardResult instead adds user, store, job and feature flags.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Galritec.Model;

namespace Galritec.Callback.SalesmanApp
{
	/// <summary>
	/// A plain property bag: nothing is initialized here, so every list stays null until a caller
	/// assigns it.
	/// </summary>
	public class GetDashboardInfoResult : GalritecApiResult
	{
        public SalesmanInfo Salesman { get; set; }
		public LoyaltyInfo Loyalty { get; set; }
		public ActivitySummary ActivitySummary { get; set; }
		public List<SalesmanSale> Sales { get; set; }
        public List<SalesmanSale> SalesLastWeek { get; set; }
		public List<SalesmanHourlySale> HourlySales { get; set; }
		public List<SalesmanProductRanking> ProductRanking { get; set; }
		public string UserLabel { get; set; }
        public string LogoUrl { get; set; }
        public string BackgroundUrl { get; set; }
        public decimal LastDateSales { get; set; }
        public decimal CurrentDateSales { get; set; }
		public decimal CurrentDateGoal { get; set; }
		/// <summary>
		/// Recomputed on every read and never stored. The division happens before the
		/// multiplication, so sales 750 against goal 1000 gives 750 / 1000 * 100 = 75. There is no
		/// cap, so sales above the goal give values over 100.
		/// </summary>
		public decimal CurrentDateSalesGoalPercent
		{
			get
			{
				// A zero goal would make the decimal division throw DivideByZeroException, so that
				// case reports 0 instead. A negative goal passes this guard and yields a negative
				// percentage.
				if (this.CurrentDateGoal != 0)
					return this.CurrentDateSales / this.CurrentDateGoal * 100;

				return 0;
			}
		}
		public decimal MonthToDateSales { get; set; }
		public decimal MonthToDateGoal { get; set; }
		/// <summary>
		/// Uses the same rule with the month-to-date pair. For example, 12000 against 40000 gives
		/// 30, and 50000 against 40000 gives 125.
		/// </summary>
		public decimal MonthToDateSalesGoalPercent
		{
			get
			{
				if (this.MonthToDateGoal != 0)
					return this.MonthToDateSales / this.MonthToDateGoal * 100;

				return 0;
			}
		}

        /// <summary>
        /// A plain int that is set by the caller; nothing in this type derives it from the sales
        /// lists.
        /// </summary>
        public int SalesDays { get; set; }

        public decimal SalesmanUPT { get; set; }
        public decimal GroupUPT { get; set; }
        public decimal SalesmanATV { get; set; }
        public decimal GroupATV { get; set; }

        public int NewCustomers { get; set; }

        /// <summary>
        /// A non-nullable DateTime, so it reads as DateTime.MinValue when never assigned.
        /// </summary>
        public DateTime LastDate { get; set; }

        public string SourceStoreGroupId { get; set; }

        public decimal EcommerceSales { get; set; }

        public decimal EcommerceMonthlySales { get; set; }

        public int EcommerceTickets { get; set; }

        public int EcommerceMothlyTickets { get; set; }

        public List<KeyValueInfo> ActivitySuccessFeedbacks { get; set; }

        public List<KeyValueInfo> ActivityFailureFeedbacks { get; set; }

        public List<KeyValueInfo> ProductRemoveFeedbacks { get; set; }

        public List<KeyValueInfo> CustomerPreferences { get; set; }

        public string UserHierarchyInfoTitle { get; set; }
        public List<UserHierarchyInfo> HierarchyList { get; set; }

        public bool BoxLoyaltyVisibility { get; set; }
        public bool LabelNewCustomer { get; set; }

    }

	/// <summary>
	/// Shares many members with GetDashboardInfoResult but does not inherit from it. Any change to
	/// a shared formula or field must therefore be repeated in both types.
	/// </summary>
	public class GetDashboardResult : GalritecApiResult
	{
		public SalesmanInfo Salesman { get; set; }
		public string UserLabel { get; set; }
		public string LogoUrl { get; set; }
		public string BackgroundUrl { get; set; }
		public decimal LastDateSales { get; set; }
		public decimal CurrentDateSales { get; set; }
		public decimal CurrentDateGoal { get; set; }
		/// <summary>
		/// A copy of the calculation in GetDashboardInfoResult, with the same zero-goal guard, so
		/// both types report the same percentage for equal inputs.
		/// </summary>
		public decimal CurrentDateSalesGoalPercent
		{
			get
			{
				if (this.CurrentDateGoal != 0)
					return this.CurrentDateSales / this.CurrentDateGoal * 100;

				return 0;
			}
		}
		public decimal MonthToDateSales { get; set; }
		public decimal MonthToDateGoal { get; set; }
		/// <summary>
		/// Returns 0 when MonthToDateGoal is zero and otherwise MonthToDateSales / MonthToDateGoal
		/// * 100, with no upper bound.
		/// </summary>
		public decimal MonthToDateSalesGoalPercent
		{
			get
			{
				if (this.MonthToDateGoal != 0)
					return this.MonthToDateSales / this.MonthToDateGoal * 100;

				return 0;
			}
		}

		public int SalesDays { get; set; }

		public decimal SalesmanUPT { get; set; }
		public decimal GroupUPT { get; set; }
		public decimal SalesmanATV { get; set; }
		public decimal GroupATV { get; set; }

		public int NewCustomers { get; set; }

		public DateTime LastDate { get; set; }

		public string SourceStoreGroupId { get; set; }

		public decimal EcommerceSales { get; set; }
        public bool EcommerceVisibility { get; set; }

		public decimal EcommerceMonthlySales { get; set; }

		public int EcommerceTickets { get; set; }

		public int EcommerceMothlyTickets { get; set; }

        public bool BoxLoyaltyVisibility { get; set; }
        public bool LabelNewCustomer { get; set; }
        public LoyaltyInfo Loyalty { get; set; }
		public ActivitySummary ActivitySummary { get; set; }
		public List<KeyValueInfo> CustomerPreferences { get; set; }

        public List<KeyValueInfo> ActivitySuccessFeedbacks { get; set; }
        public List<KeyValueInfo> CustomerNoteActivityType { get; set; }

		public List<KeyValueInfo> ActivityFailureFeedbacks { get; set; }

		public List<KeyValueInfo> ProductRemoveFeedbacks { get; set; }

		public List<SalesmanSale> SalesLastWeek { get; set; }

        public JobEnum Job { get; set; }

        public int EmployeeId { get; set; }

		public string WebServiceTroca { get; set; }

        public bool AllowPreSale { get; set; }

        public bool AllowGiftList { get; set; }

        public int StoreId { get; set; }
        public string StoreCode { get; set; }
        public string StoreName { get; set; }

        /// <summary>
        /// Nullable, so an absent value is null and not 0.
        /// </summary>
        public int? CustomerActivityTypeId { get; set; }

        /// <summary>
        /// A byte, so any value stored here must fall within 0 to 255.
        /// </summary>
        public byte PreSaleVisibilityType { get; set; }
    }
}
