/*
 * Asks for one page of a customer's notes; Offset and Rows come from ApiPageRequest.
 */
namespace Galritec.Callback.SalesmanApp
{
    public class GetCustomerNotesRequest : Model.ApiPageRequest
    {
        public int CustomerId { get; set; }
    }
}
