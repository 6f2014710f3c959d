/*
 * Names an order by its store code and order number for confirmation.
 */
namespace Galritec.Model
{
    public class ConfirmOmniClusterRequest
    {
        public string StoreCode { get; set; }
        public string OrderNumber { get; set; }
    }
}
