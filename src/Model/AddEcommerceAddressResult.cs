/*
 * Reply to adding an e-commerce address, carrying the address back.
 */
namespace Galritec.Model
{
    public class AddEcommerceAddressResult : GalritecApiResult
    {
        public VtexAddress Address { get; set; }
    }
}
