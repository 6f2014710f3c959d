/*
 * Reply to an EndOperationRequest: the operation id, its sale items and a total value.
 */
using System.Collections.Generic;
using Galritec.Callback.SalesmanApp;

namespace Galritec.Model
{
    public class EndOperationResult : GalritecApiResult
    {
        public int OperationId { get; set; }

        public List<GetCustomerSaleItem> Items { get; set; }

        public decimal Total { get; set; }
    }
}
