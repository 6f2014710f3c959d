/*
 * One customer address by id: zip code, street, number, second line, city and state, each kept as
 * text.
 */
namespace Galritec.Callback.SalesmanApp
{
    public class GetCustomerAddress
    {
        public int Id { get; set; }

        public string ZipCode { get; set; }

        public string Address { get; set; }

        public string Number { get; set; }

        public string Address2 { get; set; }

        public string City { get; set; }

        public string State { get; set; }
    }
}
