/*
 * Paged result from ApiPageResult carrying a customer id and a list of CustomerActivityDetail
 * notes.
 */
using System.Collections.Generic;
using Galritec.Callback.SalesmanApp;

namespace Galritec.Model
{
    public class GetCustomerNotesResult : ApiPageResult
    {
        public int CustomerId { get; set; }

        public List<CustomerActivityDetail> Notes { get; set; }
    }
}
