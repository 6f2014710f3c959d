/*
 * Holds a goal quantity and value, tagged "StoreSaleDailySaleGoal", for a store named by StoreName
 * on the date in SaleDate.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Galritec.Client
{
    [DomainName("StoreSaleDailySaleGoal")]
    public class StoreSaleDailySaleGoalRequest
    {
        public string StoreName { get; set; }
                
        public DateTime SaleDate { get; set; }
                
        public decimal GoalQuantity { get; set; }

        public decimal GoalValue { get; set; }
    }
}
