/*
 * Web API endpoints for VcMais payments: start, status query, confirmation and cancellation. While
 * Program.Offline is set, each action returns GetErrorResult(null) on a new, empty result;
 * otherwise it returns Program.ServiceClient's result untouched.
 */
using System.Web.Http;
using Galritec.Model;

namespace Galritec.Client
{
    public class VcMaisController : BaseApiController
    {
        // Métodos de Pagto VcMais

        [HttpPost]
        public VcMaisStartPaymentResult StartPayment(VcMaisStartPaymentRequest request)
        {
            if (Program.Offline)
            {
                var error = new VcMaisStartPaymentResult();
                return error.GetErrorResult(null);
            }
            return Program.ServiceClient.StartPayment(request);
        }

        [HttpGet]
        public VcMaisPaymentStatusResult PaymentStatus(string storeCode, string paymentId, decimal totalValue)
        {

            if (Program.Offline)
            {
                var error = new VcMaisPaymentStatusResult();
                return error.GetErrorResult(null);
            }
            // The store code, payment id and totalValue, bound as a decimal from the query string,
            // all go to ServiceClient as received.
            return Program.ServiceClient.PaymentStatus(storeCode, paymentId, totalValue);
        }

        [HttpGet]
        public VcMaisConfirmPaymentResult ConfirmPayment(string paymentId)
        {

            if (Program.Offline)
            {
                var error = new VcMaisConfirmPaymentResult();
                return error.GetErrorResult(null);
            }
            return Program.ServiceClient.ConfirmPayment(paymentId);
        }

        [HttpGet]
        public VcMaisConfirmPaymentResult CancelPayment(string paymentId)
        {

            if (Program.Offline)
            {
                var error = new VcMaisConfirmPaymentResult();
                return error.GetErrorResult(null);
            }
            // Cancel reuses VcMaisConfirmPaymentResult, so confirmation and cancellation return
            // the same shape.
            return Program.ServiceClient.CancelPayment(paymentId);
        }
    }
}
