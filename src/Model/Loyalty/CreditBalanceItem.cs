/*
 * One balance entry per transaction number, with the available points and value and an expiration
 * date.
 */
using System;

namespace Galritec.Model.Loyalty
{
    public class CreditBalanceItem
    {
        public string TransactionNumber { get; set; }
        public decimal AvailablePoints { get; set; }
        public decimal AvailableValue { get; set; }
        public DateTime ExpirationDate { get; set; }
    }
}
