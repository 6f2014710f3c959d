/*
 * Web API endpoints for campaign data. A customer's daily discount balance comes from
 * Program.SyncClient, while adding customers to campaign rule lists and listing active campaigns
 * go through Program.ServiceClient. All three actions return GetErrorResult(null) while
 * Program.Offline is set. GetActiveCampaigns also rejects a null body and turns any exception from
 * its service call into an error result, so it returns a result object instead of throwing.
 */
using System;
using System.Net.Http;
using System.Runtime.Remoting.Messaging;
using System.Web;
using System.Web.Http;
using Galritec.Model;

namespace Galritec.Client.WebApi
{
    public class CampaignController : BaseApiController
    {
        /// <summary>
        /// Consulta o Saldo do Cliente disponível para Descontos de um determinado dia.
        /// </summary>
        /// <param name="document">CPF do Cliente</param>
        [HttpGet]
        public CustomerDailyBalanceResult GetCustomerDailyDiscountBalance(string document, DateTime? date)
        {
            if (Program.Offline)
            {
                var apiResult = new CustomerDailyBalanceResult();
                return apiResult.GetErrorResult(null);
            }
            // date is nullable, so an omitted date reaches SyncClient as null and the choice of
            // day is left to it.
            return Program.SyncClient.GetCustomerDailyDiscountBalance(document, date);
        }

        [HttpPost]
        public AddCustomerToCampaignRuleResult AddCustomerToCampaignRuleList(AddCustomerToCampaignRulesRequest request)
        {
            if (Program.Offline)
            {
                var result = new AddCustomerToCampaignRuleResult();
                return result.GetErrorResult(null);
            }
            return Program.ServiceClient.AddCustomerToCampaignRuleList(request);
        }

        /// <summary>
        /// Consulta as campanhas ativas para o PDV.
        /// </summary>
        [HttpPost]
        public GetActiveCampaignsResult GetActiveCampaigns(GetActiveCampaignsRequest request)
        {
            if (Program.Offline)
            {
                var error = new GetActiveCampaignsResult();
                return error.GetErrorResult(null);
            }
            // A request sent without a body binds to null; this check answers with an error before
            // anything is sent.
            if (request == null)
            {
                var error = new GetActiveCampaignsResult();
                error.AddError("Requisição inválida.");
                return error;
            }
            try
            {
                // The relative route is given as a literal and posted through the generic
                // PostAsync, rather than through a named ServiceClient method.
                var url = $"api/campaign/GetActiveCampaigns";
                return Program.ServiceClient.PostAsync<GetActiveCampaignsResult>(url, request);
            }
            catch (Exception exc)
            {
                var apiResult = new GetActiveCampaignsResult();
                // The exception message becomes the error text, with true passed as the second
                // AddError argument.
                apiResult.AddError(exc.Message, true);
                return apiResult;
            }
        }
    }
}
