/*
 * Exposes one action that posts a coupon request to the GetAndReserve route through
 * Program.ServiceClient.PostAsync. It returns GetErrorResult(null) while Program.Offline is set,
 * an error for a null body, and an error carrying the exception message if the post throws.
 */
using System;
using System.Web;
using System.Web.Http;
using Galritec.Model;

namespace Galritec.Client.WebApi
{
    public class CouponController : BaseApiController
    {
        /// <summary>
        /// Requisita os cupons disponíveis.
        /// </summary>
        [HttpPost]
        public CuponIxmetotionResult GetAndReserve(CouponIxmetotionRequest request)
        {
            if (Program.Offline)
            {
                var error = new CuponIxmetotionResult();
                return error.GetErrorResult(null);
            }
            if (request == null)
            {
                var error = new CuponIxmetotionResult();
                error.AddError("Requisição inválida.");
                return error;
            }
            try
            {
                var url = $"api/coupon/GetAndReserve";
                return Program.ServiceClient.PostAsync<CuponIxmetotionResult>(url, request);
            }
            catch (Exception exc)
            {
                // Catching here means a failed post reaches the caller as a CuponIxmetotionResult
                // with the exception message, not as an exception.
                var apiResult = new CuponIxmetotionResult();
                apiResult.AddError(exc.Message, true);
                return apiResult;
            }
        }
    }
}
