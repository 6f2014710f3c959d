/*
 * Reply giving a customer's balance together with the date it applies to.
 */
using System;

namespace Galritec.Model
{
    public class CustomerDailyBalanceResult : GalritecApiResult
    {
        public DateTime Date { get; set; }

        public decimal Balance { get; set; }
    }
}
