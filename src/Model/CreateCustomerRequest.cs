/*
 * Creates a customer from a document, an email and a first and last name.
 */
namespace Galritec.Model
{
    public class CreateCustomerRequest
    {
        public string Document { get; set; }
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }
}
