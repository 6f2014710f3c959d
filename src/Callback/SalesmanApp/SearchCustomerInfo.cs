/*
 * One customer found by a search: id, document, name and phone number.
 */
namespace Galritec.Callback.SalesmanApp
{
    public class SearchCustomerInfo
    {
        public int Id { get; set; }

        public string Document { get; set; }

        public string CustomerName { get; set; }

        public string PhoneNumber { get; set; }
    }
}
