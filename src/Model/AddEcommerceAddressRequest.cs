/*
 * Pairs a customer document with the address to add for that customer.
 */
namespace Galritec.Model
{
    public class AddEcommerceAddressRequest
    {
        public string CustomerDocument { get; set; }
        public VtexAddress Address { get; set; }
    }
}
