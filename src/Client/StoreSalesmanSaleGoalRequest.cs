/*
 * Holds a goal quantity and value, tagged "StoreSalesmanSaleGoal", for one salesman. It is keyed
 * by store name, sale date, month date and salesman code, and also carries the salesman's name.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Galritec.Client
{
    [DomainName("StoreSalesmanSaleGoal")]
    public class StoreSalesmanSaleGoalRequest
    {
        public string StoreName { get; set; }

        public DateTime SaleDate { get; set; }

        public DateTime MonthDate { get; set; }

        public string SalesmanCode { get; set; }

        public string SalesmanName { get; set; }

        public decimal GoalQuantity { get; set; }

        public decimal GoalValue { get; set; }

    }
}
