/*
 * Identifies a submission to finish: client id, tenant id, store code, transaction number, file
 * name and date.
 */
using System;

namespace Galritec.Model
{
    public class FinishSubmitTransactionRequest
    {
        public string ClientId { get; set; }

        public DateTime Date { get; set; }

        public string FileName { get; set; }

        public string StoreCode { get; set; }

        public int TenantId { get; set; }

        public string TransactionNumber { get; set; }
    }
}
