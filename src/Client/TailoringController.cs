/*
 * Web API endpoints for tailoring: product and service catalogs, order creation, confirmation,
 * cancellation and status changes. Every action follows one guard: while Program.Offline is set,
 * it returns GetErrorResult(null) built on a new, empty result of its own type. Otherwise it
 * returns Program.ServiceClient's result without inspecting it. The controller keeps no state
 * between calls, so it imposes no order on them.
 */
using System.Web.Http;
using Galritec.Model;

namespace Galritec.Client
{
    public class TailoringController : BaseApiController
    {
        // Métodos de Tailoring
        [HttpGet]
        public GetTailoringProductResult GetTailoringProduct()
        {
            if (Program.Offline)
            {
                var error = new GetTailoringProductResult();
                return error.GetErrorResult(null);
            }
            return Program.ServiceClient.GetTailoringProduct();
        }

        [HttpGet]
        public GetTailoringServiceResult GetTailoringService()
        {
            if (Program.Offline)
            {
                var error = new GetTailoringServiceResult();
                return error.GetErrorResult(null);
            }
            return Program.ServiceClient.GetTailoringService();
        }

        [HttpPost]
        public AddTailoringOrderResult AddTailoringOrder(AddTailoringOrderRequest request)
        {
            if (Program.Offline)
            {
                var error = new AddTailoringOrderResult();
                return error.GetErrorResult(null);
            }
            return Program.ServiceClient.AddTailoringOrder(request);
        }

        [HttpGet]
        public ConfirmTailoringOrderResult ConfirmTailoringOrder(string orderNumber, bool confirm)
        {
            // confirm is forwarded with the order number; this action does not branch on it.
            if (Program.Offline)
            {
                var error = new ConfirmTailoringOrderResult();
                return error.GetErrorResult(null);
            }
            return Program.ServiceClient.ConfirmTailoringOrder(orderNumber, confirm);
        }

        [HttpGet]
        public CancelTailoringOrderResult CancelTailoringOrder(string orderNumber)
        {
            if (Program.Offline)
            {
                var error = new CancelTailoringOrderResult();
                return error.GetErrorResult(null);
            }
            // Cancellation takes only the order number, unlike confirmation, which also carries a
            // confirm flag.
            return Program.ServiceClient.CancelTailoringOrder(orderNumber);
        }

        [HttpPost]
        public SetTailoringOrderStatusResult SetTailoringOrderStatus(SetTailoringOrderStatusRequest request)
        {
            if (Program.Offline)
            {
                var error = new SetTailoringOrderStatusResult();
                return error.GetErrorResult(null);
            }
            // The whole status request body goes to ServiceClient; when no body is sent, Web API
            // binds request as null and it is forwarded as null.
            return Program.ServiceClient.SetTailoringOrderStatus(request);
        }
    }
}
