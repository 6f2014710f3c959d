/*
 * Request pairing an order number string with a TailoringOrderStatusEnum value.
 */
namespace Galritec.Model
{
    public class SetTailoringOrderStatusRequest
    {
        public string OrderNumber { get; set; }
        public TailoringOrderStatusEnum Status { get; set; }
    }
}
