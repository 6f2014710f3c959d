/*
 * Drives a presale through the central service: creating or reading it, adding and changing items,
 * discounts and payments, changing its state, cancelling, pairing store terminals and confirming
 * the final operation. Most actions return ObjectExtension.GetErrorResult on a fresh result while
 * Program.Offline is set, and otherwise relay to Program.ServiceClient. Three actions add work of
 * their own through FidelidadeController. Creating and reading a presale look up the customer when
 * the tenant is in a fixed id list. Confirming an operation that carries a value and a web service
 * URL also confirms the loyalty exchange.
 */
using System.Net.Http;
using System.Web.Http;

using Galritec.Model;
using Galritec.WebApi;

namespace Galritec.Client
{
    public class PreSaleController : BaseApiController
    {
        #region - - API - -

        [HttpGet]
        public PreSaleResult CreateNewPreSale(string preSaleNumber = null, int? saleCategoryId = null, string customerDocument = default(string), string salesmanCode = null, bool consultaCliente = true)
        {
            // Computed before the offline check, so it is evaluated even when the action returns
            // early; true only when Program.TenantId matches one of the seven listed ids.
            bool isFidelidade = Program.TenantId.InList(new int[] { 311, 312, 313, 314, 315, 316, 317 });

            if (Program.Offline)
                return ObjectExtension.GetErrorResult(new PreSaleResult(), null);

            // The presale is created first because the customer lookup below needs its StoreCode.
            var presale = Program.ServiceClient.CreateNewPreSale(preSaleNumber, saleCategoryId, customerDocument, salesmanCode, false);

            // The lookup runs only for the listed tenants and only when a customer document was
            // given; otherwise the service reply is returned untouched.
            if (isFidelidade && !customerDocument.IsNullOrEmpty())
            {
                FidelidadeController controller = new FidelidadeController();
                // Runs in-process on a new FidelidadeController, not over HTTP, using the given
                // document and the store of the presale just created.
                var response = controller.ConsultaCliente(customerDocument, presale.StoreCode, null, false);
                presale.ConsultaCliente = response;

                // A null reply or an Id of 0 counts as customer not found. The presale is still
                // returned, but with Result set to false and a not-found message, so callers must
                // check Result. For example, a reply with Id 42 sets CustomerId to 42 and leaves
                // Result as the service set it.
                if (presale.ConsultaCliente != null && presale.ConsultaCliente.Id != 0)
                {
                    presale.CustomerId = response.Id;
                }
                else {
                    presale.Result = false;
                    presale.Message = "Cliente não econtrado.";
                }
            }

            return presale;
        }

        [HttpGet]
        public PreSaleResult GetPreSale(int preSaleId)
        {
            if (Program.Offline)
                return ObjectExtension.GetErrorResult(new PreSaleResult(), null);

            // Here the offline check comes first, and the loaded presale is null-checked before
            // its CustomerDocument is read.
            bool isFidelidade = Program.TenantId.InList(new int[] { 311, 312, 313, 314, 315, 316, 317 });

            var presale = Program.ServiceClient.GetPreSale(preSaleId);

            // Same lookup as in CreateNewPreSale, but the document comes from the stored presale
            // rather than from the query.
            if (isFidelidade && presale != null && !presale.CustomerDocument.IsNullOrEmpty())
            {
                FidelidadeController controller = new FidelidadeController();
                var response = controller.ConsultaCliente(presale.CustomerDocument, presale.StoreCode, null,false);
                presale.ConsultaCliente = response;

                if (presale.ConsultaCliente != null && presale.ConsultaCliente.Id != 0)
                {
                    presale.CustomerId = response.Id;
                }
                else
                {
                    presale.Result = false;
                    presale.Message = "Cliente não econtrado.";
                }
            }

            return presale;
        }

        /// <summary>
        /// getPreSale, vitrine and giftListId are optional and passed straight on; giftListId stays
        /// null unless given.
        /// </summary>
        [HttpGet]
        public AddItemResult AddItem(int preSaleId, string sku, decimal qty, ItemSaleTypeEnum productType, bool getPreSale = false, bool vitrine = false, int? giftListId = default(int?))
        {
            if (Program.Offline)
                return ObjectExtension.GetErrorResult(new AddItemResult(), null);

            return Program.ServiceClient.AddItem(preSaleId, sku, qty, productType, getPreSale, vitrine, giftListId);
        }

        /// <summary>
        /// Quantity is decimal, so fractional amounts reach the service unchanged; the item is
        /// addressed by its long sale item id.
        /// </summary>
        [HttpGet]
        public PreSaleResult ChangeItemQuantity(int preSaleId, long saleItemId, decimal qty, bool getPreSale = false)
        {
            if (Program.Offline)
                return ObjectExtension.GetErrorResult(new PreSaleResult(), null);

            return Program.ServiceClient.ChangeItemQuantity(preSaleId, saleItemId, qty, getPreSale);
        }

        [HttpPost]
        public SetDiscountResult SetDiscount(PreSaleDiscountRequest request)
        {
            if (Program.Offline)
                return ObjectExtension.GetErrorResult(new SetDiscountResult(), null);

            return Program.ServiceClient.SetDiscount(request);
        }

        [HttpPost]
        public SetItemDiscountResult SetItemDiscount(PreSaleItemDiscountRequest request)
        {
            if (Program.Offline)
                return ObjectExtension.GetErrorResult(new SetItemDiscountResult(), null);

            return Program.ServiceClient.SetItemDiscount(request);
        }

        /// <summary>
        /// GET with an enum reason; Web API binds the reason from the query string by its name or
        /// its number.
        /// </summary>
        [HttpGet]
        public GalritecApiResult Cancel(int saleId, SaleCancelReasonEnum reason)
        {
            if (Program.Offline)
                return ObjectExtension.GetErrorResult(new GalritecApiResult(), null);

            return Program.ServiceClient.Cancel(saleId, reason);
        }

        [HttpPost]
        public GalritecApiResult ChangeState(PreSaleStateRequest request)
        {
            if (Program.Offline)
                return ObjectExtension.GetErrorResult(new GalritecApiResult(), null);

            return Program.ServiceClient.ChangeState(request);
        }

        [HttpGet]
        public GalritecApiResult CancelItem(long saleItemId)
        {
            if (Program.Offline)
                return ObjectExtension.GetErrorResult(new GalritecApiResult(), null);

            return Program.ServiceClient.CancelItem(saleItemId);
        }

        [HttpPost]
        public GalritecApiResult SetCustomerOnSale(PreSaleCustomerRequest request)
        {
            if (Program.Offline)
                return ObjectExtension.GetErrorResult(new GalritecApiResult(), null);

            return Program.ServiceClient.SetCustomerOnSale(request);
        }

        [HttpGet]
        public PreSaleStateResult GetSaleState(int saleId)
        {
            if (Program.Offline)
                return ObjectExtension.GetErrorResult(new PreSaleStateResult(), null);

            return Program.ServiceClient.GetSaleState(saleId);
        }

        [HttpGet]
        public GalritecApiResult SavePreSaleNumber(long saleId, string preSaleNumber)
        {
            if (Program.Offline)
                return ObjectExtension.GetErrorResult(new GalritecApiResult(), null);

            return Program.ServiceClient.SavePreSaleNumber(saleId, preSaleNumber);
        }

        [HttpPost]
        public PreSaleListResult GetPreSaleList(SearchPreSaleRequest request)
        {
            if (Program.Offline)
                return ObjectExtension.GetErrorResult(new PreSaleListResult(), null);

            return Program.ServiceClient.GetPreSaleList(request);
        }

        [HttpGet]
        public SaleCategoryResult GetSaleCategory()
        {
            if (Program.Offline)
                return ObjectExtension.GetErrorResult(new SaleCategoryResult(), null);

            return Program.ServiceClient.GetSaleCategory();
        }

        /// <summary>
        /// The request comes from the body and getPreSale from the query string, which is the
        /// default Web API split for a complex and a simple parameter.
        /// </summary>
        [HttpPost]
        public AddPaymentResult AddPayment(AddPaymentRequest request, bool getPreSale = false)
        {
            if (Program.Offline)
                return ObjectExtension.GetErrorResult(new AddPaymentResult(), null);

            return Program.ServiceClient.AddPayment(request, getPreSale);
        }

        [HttpGet]
        public PreSaleResult CancelPayment(int paymentId, bool getPreSale = false)
        {
            if (Program.Offline)
                return ObjectExtension.GetErrorResult(new PreSaleResult(), null);

            return Program.ServiceClient.CancelPayment(paymentId, getPreSale);
        }

        [HttpGet]
        public StoreTerminalListResult GetStoreTerminalList()
        {
            if (Program.Offline)
                return ObjectExtension.GetErrorResult(new StoreTerminalListResult(), null);

            return Program.ServiceClient.GetStoreTerminalList();
        }

        /// <summary>
        /// Optional device fields default to empty strings and clientVersion to a fixed default. A
        /// caller that sends only the terminal id, ip and hostname still reaches the service.
        /// </summary>
        [HttpGet]
        public ClienteAppResult ConfigureTerminal(int storeTerminalId, string ip, string hostname, string deviceUid = "", string osVersion = "", string clientVersion = "1.0.0")
        {
            if (Program.Offline)
                return ObjectExtension.GetErrorResult(new ClienteAppResult(), null);

            return Program.ServiceClient.ConfigureTerminal(storeTerminalId, ip, hostname, deviceUid, osVersion, clientVersion);
        }

        [HttpGet]
        public ClienteAppResult ReleaseTerminal(int storeTerminalId)
        {
            if (Program.Offline)
                return ObjectExtension.GetErrorResult(new ClienteAppResult(), null);

            return Program.ServiceClient.ReleaseTerminal(storeTerminalId);
        }

        [HttpGet]
        public ConfirmOperationResult ConfirmOperation(string nsu, string saleNumber)
        {
            if (Program.Offline)
                return ObjectExtension.GetErrorResult(new ConfirmOperationResult(), null);

            // Adds a loyalty step only when the reply has a Value above zero and a non-empty
            // UrlWebService. With Value 50 and a URL, the exchange is confirmed; with Value 0 or
            // no URL, the reply is returned as the service sent it.
            var result = Program.ServiceClient.ConfirmOperation(nsu, saleNumber);

            if (result.Value > 0 && !result.UrlWebService.IsNullOrEmpty())
            {
                var ctr = new FidelidadeController();
                var request = new ConfirmaTrocaRequest();
                // The request carries the customer document, the service URL, the transaction
                // number as identifier and the Value as purchase amount, all copied from the
                // service reply.
                request.dados.cpf_cliente = result.CustomerDocument;
                request.dados.Url = result.UrlWebService;
                request.dados.identificador = result.TransactionNumber;
                request.dados.valor_compra = result.Value;

                var response = ctr.ConfirmarSaldoTroca(request);

                // Any resultado other than the string "0" copies mensagem into result.Message.
                // Result is not changed, so the operation still reports the outcome the service
                // gave.
                if (response.resultado != "0")
                {
                    result.Message = response.mensagem;
                }
            }
            
            return result;
        }

		/// <summary>
		/// ProcessaOperacao and SubmitEcommerce take the same request type and return the same
		/// result type, but call different service methods.
		/// </summary>
		[HttpPost]
		public PreSaleSubmitEcommerceResult ProcessaOperacao(PreSaleSubmitEcommerceRequest request)
		{
			if (Program.Offline)
				return ObjectExtension.GetErrorResult(new PreSaleSubmitEcommerceResult(), null);

			return Program.ServiceClient.ProcessaOperacao(request);
		}

		/// <summary>
		/// Simulation takes only the presale id, while submission takes a full request from the
		/// body.
		/// </summary>
		[HttpGet]
		public PreSaleSimulateEcommerceResult SimulateEcommerce(int preSaleId)
		{
			if (Program.Offline)
				return ObjectExtension.GetErrorResult(new PreSaleSimulateEcommerceResult(), null);

			return Program.ServiceClient.SimulateEcommerce(preSaleId);
		}

		[HttpPost]
		public PreSaleSubmitEcommerceResult SubmitEcommerce(PreSaleSubmitEcommerceRequest request)
		{
			if (Program.Offline)
				return ObjectExtension.GetErrorResult(new PreSaleSubmitEcommerceResult(), null);

			return Program.ServiceClient.SubmitEcommerce(request);
		}

		[HttpGet]
		public GetCustomerChangeDetailResult GetCustomerChangeDetail(string nsu, string preSaleNumber)
		{
			if (Program.Offline)
				return ObjectExtension.GetErrorResult(new GetCustomerChangeDetailResult(), null);

			return Program.ServiceClient.GetCustomerChangeDetail(nsu, preSaleNumber);
		}
        
        [HttpPost]
        public LoyaltyRedeemPointsResult LoyaltyRedeemPoints(LoyaltyRedeemPointsRequest request)
        {
            if (Program.Offline)
                return ObjectExtension.GetErrorResult(new LoyaltyRedeemPointsResult(), null);

            return Program.ServiceClient.LoyaltyRedeemPoints(request);
        }

        /// <summary>
        /// Only relays the id; the verification result comes entirely from the service.
        /// </summary>
        [HttpGet]
        public VerifyPreSaleResult VerifyPreSale(int preSaleId)
        {
            if (Program.Offline)
                return ObjectExtension.GetErrorResult(new VerifyPreSaleResult(), null);

            return Program.ServiceClient.VerifyPreSale(preSaleId);
        }

		#endregion
	}
}
