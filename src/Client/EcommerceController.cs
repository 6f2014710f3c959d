/*
 * Web API endpoints that relay e-commerce calls to Program.EcommerceClient. They cover ZIP and
 * address lookups, inventory, order simulation, submission, confirmation and cancellation, order
 * queries, store listings, invoices and receipts. Every action calls the matching EcommerceClient
 * method and returns its result, or that result's GetErrorResult(null) when Result is false. No
 * action here checks Program.Offline. Two actions do local work: GetEcommerceInventory also queues
 * a background store-code update of the ClientInfo table and Program.ClientInfo, and GetStoreFlags
 * recomputes ClientUpdated from a version comparison.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Web.Http;
using Galritec.Model;

namespace Galritec.Client
{
    public class EcommerceController : BaseApiController
    {
        [HttpGet]
        public QueryZipAddressResult QueryZipAddress(string zipCode)
        {
            // The same pattern repeats below: a successful client result goes back as is, while a
            // false Result is swapped for GetErrorResult(null), which still fits the declared
            // result type.
            var ret = Program.EcommerceClient.QueryZipAddress(zipCode);
            if (!ret.Result)
                return ret.GetErrorResult(null);
            return ret;
        }

        [HttpPost]
        public GetEcommerceInventoryResult GetEcommerceInventory(GetEcommerceInventoryRequest request)
        {
            #region Se receber um StoreCode no corpo da requisição, atualiza o código de loja caso ele esteja nulo no PDV
            // The store-code update runs on a thread-pool thread, so the inventory call below
            // neither waits for it nor sees its failures. It may still be running, or not yet
            // started, when the inventory result returns. The lambda captures request and reads
            // StoreCode from the same object later passed to EcommerceClient.
            ThreadPool.QueueUserWorkItem(c =>
            {
                try
                {
                    // A null, empty or whitespace-only StoreCode skips the update entirely,
                    // leaving both the table and Program.ClientInfo untouched.
                    if (!string.IsNullOrWhiteSpace(request.StoreCode))
                    {
                        using (var db = new GalritecDataModelContainer())
                        {
                            // Only rows whose StoreCode is still NULL are filled, so an existing
                            // store code in the table is not overwritten; the value goes in as
                            // parameter @p0 rather than as SQL text.
                            db.Database.ExecuteSqlCommand("UPDATE ClientInfo SET StoreCode = @p0 WHERE StoreCode IS NULL", request.StoreCode);
                            // The in-memory StoreCode is assigned after the command whether or not
                            // any row matched, and it is skipped only when the command throws into
                            // the catch below.
                            Program.ClientInfo.StoreCode = request.StoreCode;
                        }
                    }
                }
                catch
                {
                    // Ignora erros
                }
            });
            #endregion
            // Runs on the request thread right after queuing, independent of the background
            // update.
            var ret = Program.EcommerceClient.GetEcommerceInventory(request);
            if (!ret.Result)
                return ret.GetErrorResult(null);
            return ret;
        }

        [HttpGet]
        public GetEcommerceAddressResult GetEcommerceAddresses(string customerDocument, string customerEmail = "", string storeCode = null, string transactionNumber = "")
        {
            var ret = Program.EcommerceClient.GetEcommerceAddresses(customerDocument, customerEmail);
            if (!ret.Result)
                return ret.GetErrorResult(null);
            return ret;
        }

        [HttpGet]
        public GetEcommerceAddressResult GetEcommerceStores(string state, string storeCode = null)
        {
            var ret = Program.EcommerceClient.GetEcommerceStores(state, storeCode);
            if (!ret.Result)
                return ret.GetErrorResult(null);
            return ret;
        }

        [HttpPost]
        public AddEcommerceAddressResult AddEcommerceAddress(AddEcommerceAddressRequest request)
        {
            var ret = Program.EcommerceClient.AddEcommerceAddress(request);
            if (!ret.Result)
                return ret.GetErrorResult(null);
            return ret;
        }

        [HttpPost]
        public AddEcommerceAddressResult ModifyEcommerceAddress(AddEcommerceAddressRequest request)
        {
            var ret = Program.EcommerceClient.ModifyEcommerceAddress(request);
            if (!ret.Result)
                return ret.GetErrorResult(null);
            return ret;
        }

        [HttpPost]
        public SimulateEcommerceResult SimulateEcommerce(SimulateEcommerceRequest request)
        {
            var ret = Program.EcommerceClient.SimulateEcommerce(request);
            if (!ret.Result)
                return ret.GetErrorResult(null);
            return ret;
        }

        [HttpPost]
        public SubmitEcommerceResult SubmitEcommerce(SubmitEcommerceRequest request)
        {
            var ret = Program.EcommerceClient.SubmitEcommerce(request);
            if (!ret.Result)
                return ret.GetErrorResult(null);
            return ret;
        }

        [HttpPost]
        public ConfirmEcommerceResult ConfirmEcommerce(ConfirmEcommerceRequest request)
        {
            var ret = Program.EcommerceClient.ConfirmEcommerce(request);
            if (!ret.Result)
                return ret.GetErrorResult(null);
            return ret;
        }

        [HttpPost]
        public ConfirmEcommerceResult CancelEcommerce(ConfirmEcommerceRequest request)
        {
            var ret = Program.EcommerceClient.CancelEcommerce(request);
            if (!ret.Result)
                return ret.GetErrorResult(null);
            return ret;
        }

        // Metodo alternativo para aplicação em lojas antigas que não tem acesso de firewall externo
        [HttpPost]
        public ConfirmEcommerceResult AtgCancelEcommerce(ConfirmEcommerceRequest request)
        {
            // Calls the same CancelEcommerce client method as the action above, so both routes
            // cancel in the same way.
            var ret = Program.EcommerceClient.CancelEcommerce(request);
            if (!ret.Result)
                return ret.GetErrorResult(null);
            return ret;
        }

        /// <summary>
        /// Consulta a situação do pedido e retorna os itens disponíveis.
        /// </summary>
        /// <param name="orderId">Número da Ordem</param>
        /// <param name="priceTable">Tabela de Preço</param>
        /// <param name="storeCode">Código da Loja Chamadora (Pode ser diferente da Loja da Proposta)</param>
        /// <param name="storeEmail">Email da Loja Chamadora (Para envio dos Emails de Codigo de Rastreio e Recibo)</param>
        /// <returns>Dados da Requisição, incluindo os itens disponíveis e indisponíveis.</returns>
        [HttpGet]
        public QueryEcommerceResult QueryEcommerce(string orderId, string priceTable = "", string storeCode = null, string storeEmail = null)
        {
            // priceTable defaults to an empty string, while storeCode and storeEmail default to
            // null when the query string omits them; all four are forwarded as received.
            var ret = Program.EcommerceClient.QueryEcommerce(orderId, priceTable, storeCode, storeEmail);
            if (!ret.Result)
                return ret.GetErrorResult(null);
            return ret;
        }

        // Métodos para Loja de Atendimento
        [HttpGet]
        public EnumEcommerceResult EnumEcommerceByState(string state, string priceTable = "", string storeCode = null, string storeEmail = null)
        {
            var ret = new EnumEcommerceResult();
            ret.Result = true;
            ret.Message = "";
            ret.Requests = new List<EnumEcommerceItem>();
            var result = Program.EcommerceClient.EnumEcommerceByState(state, priceTable, storeCode, storeEmail);
            if (!result.Result)
                return result.GetErrorResult(null);
            return result;
        }

        [HttpGet]
        public EnumOmniClusterResult EnumStoreEcommerce(string storeCode)
        {
            var ret = Program.EcommerceClient.EnumStoreEcommerce(storeCode);
            if (!ret.Result)
                return ret.GetErrorResult(null);
            return ret;
        }

        [HttpGet]
        public GetStoreFlagsResult GetStoreFlags(string storeCode)
        {
            var ret = Program.EcommerceClient.GetStoreFlags(storeCode);
            if (!ret.Result)
                return ret.GetErrorResult(null);
            // A missing or malformed version leaves ClientUpdated as the service sent it.
            Version clientVersion;
            // Version.TryParse needs two to four numeric components, so a single number such as
            // "3" also takes this early return.
            if (!Version.TryParse(ret.CurrentClientVersion, out clientVersion))
                return ret;
            // The running assembly's version, rebuilt from its string form, is the local side of
            // the comparison.
            var localVersion = new Version(System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());
            ret.ClientUpdated = clientVersion.CompareTo(localVersion) <= 0;
            return ret;
        }

        [HttpGet]
        public GalritecApiResult ConfirmStoreEcommerceDownload(string storeCode, string orderNumber)
        {
            var ret = Program.EcommerceClient.ConfirmStoreEcommerceDownload(storeCode, orderNumber);
            if (!ret.Result)
                return ret.GetErrorResult(null);
            return ret;
        }

        [HttpPost]
        public SimulateEcommerceResult SimulateStoreEcommerce(SimulateEcommerceRequest request)
        {
            var ret = Program.EcommerceClient.SimulateStoreEcommerce(request);
            if (!ret.Result)
                return ret.GetErrorResult(null);
            return ret;
        }

        [HttpGet]
        public GalritecApiResult SetStoreEcommerceInvoice(string storeCode, string orderId, string carrier, string tracking, string invoiceNumber, string invoiceKey, DateTime invoiceDate)
        {
            // All seven values, including invoiceDate bound from the query string, are passed to
            // the client in the order received.
            var ret = Program.EcommerceClient.SetStoreEcommerceInvoice(storeCode, orderId, carrier, tracking, invoiceNumber, invoiceKey, invoiceDate);
            if (!ret.Result)
                return ret.GetErrorResult(null);
            return ret;
        }

        [HttpGet]
        public EcommerceReceiptResult GetEcommerceReceipt(string transactionNumber, string orderId, string saleNumber, int columns = 48)
        {
            // columns defaults to 48 when omitted and is forwarded with the three identifiers.
            var ret = Program.EcommerceClient.GetEcommerceReceipt(transactionNumber, orderId, saleNumber, columns);
            if (!ret.Result)
                return ret.GetErrorResult(null);
            return ret;
        }
    }
}
