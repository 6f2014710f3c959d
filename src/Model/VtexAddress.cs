/*
 * Address record whose fields are all strings, including Id, CustomerId, ZipCode and Number, so
 * leading zeros and letters are kept.
 */
namespace Galritec.Model
{
    public class VtexAddress
    {
        public string Id { get; set; }
        public string CustomerId { get; set; }
        public string ReceiverName { get; set; }
        public string ZipCode { get; set; }
        public string Street { get; set; }
        public string Number { get; set; }
        public string Complement { get; set; }
        public string Neighborhood { get; set; }
        public string City { get; set; }
        public string State { get; set; }
    }
}
