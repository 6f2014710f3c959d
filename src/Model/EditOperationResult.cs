/*
 * Reply to an EditOperationRequest with the operation id and a list of sale items.
 */
using System.Collections.Generic;
using Galritec.Callback.SalesmanApp;

namespace Galritec.Model
{
    public class EditOperationResult : GalritecApiResult
    {
        public int OperationId { get; set; }

        public List<GetCustomerSaleItem> Items { get; set; }
    }
}
