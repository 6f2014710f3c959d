/*
 * Holds a goal value and quantity, tagged "StoreMonthlySaleGoal", for a store named by StoreName
 * rather than a code, dated by SaleDate and MonthDate.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Galritec.Client
{
    [DomainName("StoreMonthlySaleGoal")]
    public class StoreMonthlySaleGoalRequest
    {
        public string StoreName { get; set; }
        
        public DateTime SaleDate { get; set; }
        
        public DateTime MonthDate { get; set; }

        public decimal GoalValue { get; set; }

        public decimal GoalQuantity { get; set; }

    }
}
