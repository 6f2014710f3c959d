/*
 * One phone number of a customer, with its type and whether the customer opted in.
 */
namespace Galritec.Callback.SalesmanApp
{
    public class GetCustomerPhone
    {
        public int Id { get; set; }

        public Model.PhoneTypeEnum PhoneType { get; set; }

        public string PhoneNumber { get; set; }

        public bool OptIn { get; set; }
    }
}
