/*
 * Loyalty balance result with points and value balances, reserved amounts, a redeem parity and
 * per-transaction credit items.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Galritec.Model.Loyalty
{
    public class GetBalanceResult : GalritecApiResult
    {
        public int CustomerLoyaltyId { get; set; }

        public decimal BalancePoints { get; set; }
        public decimal BalanceValue { get; set; }

        public decimal ReservedPoints { get; set; }
        public decimal ReservedValue { get; set; }
                
        public decimal RedeemParity { get; set; }

        public List<CreditBalanceItem> Items { get; set; }

        /// <summary>
        /// Json.NET leaves LoyaltyCategory out of the output when it is null or default, so clients
        /// may see no category field.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public LoyaltyCategory LoyaltyCategory { get; set; }
    }
}
