/*
 * Request describing one transaction to submit: store, transaction number and type, date, sale
 * total, loyalty program id, and Cancel and Confirmed flags.
 */
using System;

namespace Galritec.Model
{
    public class StartSubmitTransactionRequest
    {
        public bool Cancel { get; set; }

        public string ClientId { get; set; }

        public bool Confirmed { get; set; }

        public DateTime Date { get; set; }

        public int LoyaltyProgramId { get; set; }

        public decimal SaleTotal { get; set; }

        /// <summary>
        /// An integer id that StartSubmitTransactionResult also returns.
        /// </summary>
        public int ServerTransactionId { get; set; }

        public string StoreCode { get; set; }

        public string TransactionNumber { get; set; }

        public TransactionTypeEnum TransactionType { get; set; }
    }
}
