/*
 * Reply to adding a customer; CustomerId holds its id as a string.
 */
namespace Galritec.Model
{
    public class AddCustomerResult : GalritecApiResult
    {
        public string CustomerId { get; set; }
    }
}
