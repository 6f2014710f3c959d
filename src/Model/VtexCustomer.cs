/*
 * Customer record whose Id and Document are strings, alongside an email and first and last names.
 */
namespace Galritec.Model
{
    public class VtexCustomer
    {
        public string Id { get; set; }
        public string Document { get; set; }
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }
}
