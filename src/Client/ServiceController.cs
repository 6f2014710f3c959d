/*
 * Web API endpoints for phone credit: operators by store and state, operator products, credit
 * requests and their confirmation. While Program.Offline is set, every action returns
 * GetErrorResult(null) on a new, empty result; otherwise it returns Program.ServiceClient's result
 * unchanged.
 */
using System.Web.Http;
using Galritec.Model;

namespace Galritec.Client
{
    public class ServiceController : BaseApiController
    {
        // Métodos de Recarga de Celular

        [HttpGet]
        public GetPhoneOperatorResult GetPhoneOperator(string storeCode, string state = "")
        {
            if (Program.Offline)
            {
                var error = new GetPhoneOperatorResult();
                return error.GetErrorResult(null);
            }
            // state defaults to an empty string when omitted and is forwarded as is.
            return Program.ServiceClient.GetPhoneOperator(storeCode, state);
        }

        [HttpGet]
        public GetOperatorProductResult GetOperatorProduct(string operatorCode)
        {
            if (Program.Offline)
            {
                var error = new GetOperatorProductResult();
                return error.GetErrorResult(null);
            }
            return Program.ServiceClient.GetOperatorProduct(operatorCode);
        }

        [HttpPost]
        public RequestPhoneCreditResult RequestPhoneCredit(RequestPhoneCreditRequest request)
        {
            if (Program.Offline)
            {
                var error = new RequestPhoneCreditResult();
                return error.GetErrorResult(null);
            }
            return Program.ServiceClient.RequestPhoneCredit(request);
        }

        [HttpGet]
        public ConfirmPhoneCreditResult ConfirmPhoneCredit(int creditId, bool confirm)
        {
            if (Program.Offline)
            {
                var error = new ConfirmPhoneCreditResult();
                return error.GetErrorResult(null);
            }
            // confirm is forwarded together with creditId; this action does not branch on it, so
            // its effect depends entirely on ServiceClient.
            return Program.ServiceClient.ConfirmPhoneCredit(creditId, confirm);
        }
    }
}
