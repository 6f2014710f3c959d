/*
 * Exposes the salesman app and sale endpoints as thin proxies. Every action first checks
 * Program.Offline, and if it is set, returns an error result from GetErrorResult(null) of its own
 * result type without contacting the service. Otherwise the action hands its arguments unchanged
 * to the matching Program.ServiceClient method and returns that result as is.
 * SalesmanAppController inherits BaseApiController's header-derived properties, while
 * SaleController derives from ApiController and has none.
 */
using System;
using System.Net.Http;
using System.Web.Http;
using Newtonsoft.Json;
using Galritec.Callback.SalesmanApp;
using Galritec.Model;

namespace Galritec.Client
{
    /// <summary>
    /// Controler da API para o App de vendedores
    /// </summary>
    public class SalesmanAppController : BaseApiController
    {
        #region Dashboard

        [HttpGet]
        public GetDashboardInfoResult GetDashboardInfo(int userId = 0)
        {
            // A userId of 0, the default when the query omits it, is forwarded as 0 rather than
            // resolved here.
            if (Program.Offline)
                return new GetDashboardInfoResult().GetErrorResult(null);

            return Program.ServiceClient.GetDashboardInfo(userId);
        }

        #region GetDashboard

        [HttpGet]
        public GetDashboardResult GetDashboard(int userId = 0, float? latitude = null, float? logintude = null)
        {
            // Both coordinates are optional and sent as null when absent; the third parameter
            // keeps the name logintude, which is the query key a caller must use.
            if (Program.Offline)
                return new GetDashboardResult().GetErrorResult(null);

            return Program.ServiceClient.GetDashboard(userId, latitude, logintude);
        }

        #endregion

        #region GetSalesmanSales

        /// <summary>
        /// Retorna os dados de um vendedor dashboard 1
        /// </summary>
        /// <param name="userId">Identificador do vendedor se não informado, pega o usuário logado</param>
        [HttpGet]
        public GetSalesmanSalesResult GetSalesmanSales(int userId = 0)
        {
            // The offline check comes before any service call, so the app gets a typed error
            // object rather than a service reply.
            if (Program.Offline)
                return new GetSalesmanSalesResult().GetErrorResult(null);

            return Program.ServiceClient.GetSalesmanSales(userId);
        }

        #endregion

        #region GetHierarchySales

        /// <summary>
        /// Retorna o resumo da venda dos vendedores
        /// </summary>
        /// <param name="userId">Identificador do vendedor se não informado, pega o usuário logado</param>
        [HttpGet]
        public GetHierarchySalesResult GetHierarchySales(int userId = 0)
        {
            // userId reaches the service exactly as bound, including the default 0.
            if (Program.Offline)
                return new GetHierarchySalesResult().GetErrorResult(null);

            return Program.ServiceClient.GetHierarchySales(userId);
        }

        #endregion

        #region GetRankingProduct

        /// <summary>
        /// Retorna os ranking de produtos
        /// </summary>
        /// <param name="userId">Identificador do vendedor se não informado, pega o usuário logado</param>
        [HttpGet]
        public GetRankingProductResult GetRankingProduct(int userId = 0)
        {
            // No sorting or filtering is applied to the ranking here.
            if (Program.Offline)
                return new GetRankingProductResult().GetErrorResult(null);

            return Program.ServiceClient.GetRankingProduct(userId);
        }
        #endregion

        #endregion

        #region Clientes

        [HttpGet]
        public EnumStoreCampaignResult EnumStoreCampaign()
        {
            // Takes no arguments, so no store or user filter is added by this layer.
            if (Program.Offline)
                return new EnumStoreCampaignResult().GetErrorResult(null);

            return Program.ServiceClient.EnumStoreCampaign();
        }

        [HttpGet]
        public SearchCustomerResult SearchCustomer(string searchText, int offset = 1, int rows = 0)
        {
            // offset defaults to 1 and rows to 0; both are forwarded unchanged, so their paging
            // meaning lies with the service.
            if (Program.Offline)
                return new SearchCustomerResult().GetErrorResult(null);

            return Program.ServiceClient.SearchCustomer(searchText, offset, rows);
        }

        [HttpGet]
        public GetCustomerResult GetCustomer(int id, DateTime? date = null)
        {
            // date is optional and reaches the service as null when the query omits it.
            if (Program.Offline)
                return new GetCustomerResult().GetErrorResult(null);

            return Program.ServiceClient.GetCustomer(id, date);
        }

        [HttpPost]
        public SaveCustomerResult SaveCustomer(SaveCustomerRequest request)
        {
            // The request body is bound into SaveCustomerRequest and sent as is; offline, nothing
            // is saved and the error result is returned.
            if (Program.Offline)
                return new SaveCustomerResult().GetErrorResult(null);

            return Program.ServiceClient.SaveCustomer(request);
        }

        [HttpGet]
        public GetEligibleCampaignResult GetElegibleCampaign()
        {
            // The action and service method keep the spelling Elegible, while the result type is
            // GetEligibleCampaignResult.
            if (Program.Offline)
                return new GetEligibleCampaignResult().GetErrorResult(null);

            return Program.ServiceClient.GetElegibleCampaign();
        }

        [HttpGet]
        public GetCustomerActivityResult GetCustomerActivity(int id)
        {
            // id is forwarded without validation, so 0 or a negative value reaches the service.
            if (Program.Offline)
                return new GetCustomerActivityResult().GetErrorResult(null);

            return Program.ServiceClient.GetCustomerActivity(id);
        }

        #endregion

        #region Produtos

        [HttpGet]
        public SearchProductResult SearchProduct(string searchText)
        {
            // searchText is forwarded without trimming or checks, so null or empty text reaches
            // the service.
            if (Program.Offline)
                return new SearchProductResult().GetErrorResult(null);

            return Program.ServiceClient.SearchProduct(searchText);
        }

        #endregion

        #region Obeservacoes

        [HttpPost]
        public GetCustomerNotesResult GetCustomerNotes(GetCustomerNotesRequest request)
        {
            // Uses POST, so the filter arrives in the request body even though the action only
            // reads notes.
            if (Program.Offline)
                return new GetCustomerNotesResult().GetErrorResult(null);

            return Program.ServiceClient.GetCustomerNotes(request);
        }

        #endregion

        #region Pedidos

        [HttpGet]
        public GetProductResult GetProduct(int id)
        {
            // Despite the Pedidos region, this only fetches one product by id, forwarded without
            // checks.
            if (Program.Offline)
                return new GetProductResult().GetErrorResult(null);

            return Program.ServiceClient.GetProduct(id);
        }

        #endregion

        #region Agenda

        [HttpGet]
        public GetActivityResult GetActivity()
        {
            if (Program.Offline)
                return new GetActivityResult().GetErrorResult(null);

            return Program.ServiceClient.GetActivity();
        }

        [HttpGet]
        public GetCustomerActivityTypeResult GetCustomerActivityType()
        {
            if (Program.Offline)
                return new GetCustomerActivityTypeResult().GetErrorResult(null);

            return Program.ServiceClient.GetCustomerActivityType();
        }

        [HttpPost]
        public RegisterActivityResult RegisterActivity(RegisterActivityRequest request)
        {
            // Offline, nothing is kept locally for a later send; the caller only gets the error
            // result.
            if (Program.Offline)
                return new RegisterActivityResult().GetErrorResult(null);

            return Program.ServiceClient.RegisterActivity(request);
        }

        [HttpGet]
        public SearchActivityResult SearchActivity(DateTime startDate, DateTime endDate)
        {
            // Both dates are required and forwarded as given, with no check that startDate
            // precedes endDate.
            if (Program.Offline)
                return new SearchActivityResult().GetErrorResult(null);

            return Program.ServiceClient.SearchActivity(startDate, endDate);
        }

        [HttpPost]
        public StartOperationResult StartOperation(StartOperationRequest request)
        {
            // StartOperation, EditOperationItem and EndOperation each go to the service
            // separately; this controller keeps no state between them and checks no call order.
            if (Program.Offline)
                return new StartOperationResult().GetErrorResult(null);

            return Program.ServiceClient.StartOperation(request);
        }

        [HttpPost]
        public EditOperationResult EditOperationItem(EditOperationRequest request)
        {
            // The action name matches the service method, while the request and result types are
            // named EditOperation.
            if (Program.Offline)
                return new EditOperationResult().GetErrorResult(null);

            return Program.ServiceClient.EditOperationItem(request);
        }

        [HttpPost]
        public EndOperationResult EndOperation(EndOperationRequest request)
        {
            if (Program.Offline)
                return new EndOperationResult().GetErrorResult(null);

            return Program.ServiceClient.EndOperation(request);
        }

        #endregion

        #region PERMISSAO
        [HttpGet]
        public ConectaPermissionResult GetConectaPermission()
        {
            // Permission data comes only from the service; with no cache here, offline callers get
            // the error result.
            if (Program.Offline)
                return new ConectaPermissionResult().GetErrorResult(null);

            return Program.ServiceClient.GetConectaPermission();
        }

        #endregion


    }

    #region Sales

    /// <summary>
    /// Regras de venda do Conecta
    /// </summary>
    public class SaleController : ApiController
    {
        /// <summary>
        /// Retorna documento, nome, saldos financeiro e pontos
        /// </summary>
        /// <param name="document">Documento do cliente</param>
        /// <param name="storeCode">Código da loja onde esta antendendo</param>
        /// <returns></returns>
        [HttpGet]
        public SaleBalanceCustomerResult GetBalanceCustomer(string document, string storeCode, bool getCustomer = true)
        {
            // getCustomer defaults to true and is forwarded with document and storeCode unchanged.
            if (Program.Offline)
                return new SaleBalanceCustomerResult().GetErrorResult(null);


            return Program.ServiceClient.GetBalanceCustomer(document, storeCode, getCustomer);
        }
    }

    #endregion
}
