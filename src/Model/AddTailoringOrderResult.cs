/*
 * Reply to a tailoring order with its order number and total value.
 */
namespace Galritec.Model
{
    public class AddTailoringOrderResult : GalritecApiResult
    {
        public string OrderNumber { get; set; }
        public decimal TotalValue { get; set; }
    }
}
