/*
 * Request body holding only a store code string, and nothing here validates it.
 */
namespace Galritec.Model
{
    public class GetEcommerceInventoryRequest
    {
        public string StoreCode { get; set; }
    }
}
