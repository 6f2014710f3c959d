/*
 * Gift list and customer endpoints that relay each call to the central service client. Every
 * action follows one shape. When Program.Offline is set, it returns the error result
 * ObjectExtension.GetErrorResult builds from a new, empty result of the action's type, and
 * Program.ServiceClient is not called. Otherwise it passes its arguments through unchanged and
 * returns the service's reply. Gift lists are created, searched and read by id, customer document,
 * email or event date, and their items and members are changed. Customers and their addresses are
 * added, read and modified.
 */
using System;

using System.Net.Http;
using System.Web.Http;

using Galritec.Model;

namespace Galritec.Client
{
	public class GiftListController : BaseApiController
	{
		#region - - API - -

		[HttpPost]
		public CreateGiftListResult CreateGiftList(CreateGiftListRequest request)
		{
			if (Program.Offline)
				return ObjectExtension.GetErrorResult(new CreateGiftListResult(), null);

			return Program.ServiceClient.CreateGiftList(request);
		}

		/// <summary>
		/// Takes the whole member array from the request body and sends it in one call; an empty or
		/// null array is passed to the service as is.
		/// </summary>
		[HttpPost]
		public MemberResult GiftListMemberInsertUpdate(GiftListMemberDTO[] request)
		{
			if (Program.Offline)
				return ObjectExtension.GetErrorResult(new MemberResult(), null);

			return Program.ServiceClient.GiftListMemberInsertUpdate(request);
		}
	    
        /// <summary>
        /// All search filters are optional query values; null ones, including a missing eventDate,
        /// are handed on unchanged.
        /// </summary>
        [HttpGet]
        public SearchGiftListResult SearchGiftList(string name, string eventLocation, string eventCity, DateTime? eventDate)
	    {
	        if (Program.Offline)
	            return ObjectExtension.GetErrorResult(new SearchGiftListResult(), null);
	        
            return Program.ServiceClient.SearchGiftList(name, eventLocation, eventCity, eventDate);
	    }

		[HttpGet]
		public GetGiftListResult GetGiftList(int giftListId)
		{
			if (Program.Offline)
				return ObjectExtension.GetErrorResult(new GetGiftListResult(), null);

			return Program.ServiceClient.GetGiftList(giftListId);
		}

		[HttpGet]
		public GetGiftListResult GetGiftListByClientCpf(string clienteCpf)
		{
			if(Program.Offline)
				return ObjectExtension.GetErrorResult(new GetGiftListResult(), null);

			return Program.ServiceClient.GetGiftListByClientCpf(clienteCpf);
		}

		[HttpGet]
		public GetGiftListResult GiftListGetByClientEmail(string clienteEmail)
		{
			if (Program.Offline)
				return ObjectExtension.GetErrorResult(new GetGiftListResult(), null);

			return Program.ServiceClient.GiftListGetByClientEmail(clienteEmail);
		}

		/// <summary>
		/// Takes both document and email in one call; which one is used, and what happens when both
		/// are given, rests with the service.
		/// </summary>
		[HttpGet]
		public GetGiftListResult GiftListGetByClientCpfOrEmail(string customerDocument, string customerEmail)
		{
			if (Program.Offline)
				return ObjectExtension.GetErrorResult(new GetGiftListResult(), null);

			return Program.ServiceClient.GiftListGetByClientCpfOrEmail(customerDocument, customerEmail);
		}

		/// <summary>
		/// The event date arrives as a raw string and is not parsed or checked here; it reaches the
		/// service exactly as given in the query string.
		/// </summary>
		[HttpGet]
		public GetGiftListResult GiftListGetByDateEvent(string dataEvento)
		{
			if (Program.Offline)
				return ObjectExtension.GetErrorResult(new GetGiftListResult(), null);

			return Program.ServiceClient.GiftListGetByDateEvent(dataEvento);
		}

		[HttpGet]
		public GetSkuListResult GetSkuList(int giftListId)
		{
			if(Program.Offline)
				return ObjectExtension.GetErrorResult(new GetSkuListResult(), null);

			return Program.ServiceClient.GetSkuList(giftListId);
		}

		/// <summary>
		/// Exposed as GET, so giftListId, sku, qty and the optional orderId all come from the query
		/// string; orderId stays null when absent.
		/// </summary>
		[HttpGet]
		public GalritecApiResult SetSkuPurchased(int giftListId, string sku, decimal qty, int? orderId)
		{
			if (Program.Offline)
				return ObjectExtension.GetErrorResult(new GalritecApiResult(), null);

			return Program.ServiceClient.SetSkuPurchased(giftListId, sku, qty, orderId);
		}

		/// <summary>
		/// The trailing id is optional and defaults to null, which is what the service receives
		/// when the query omits it.
		/// </summary>
		[HttpGet]
		public GalritecApiResult AddItemGiftList(int giftListId, string sku, decimal qty, int? vtexClientId = default(int?))
		{
			if (Program.Offline)
				return ObjectExtension.GetErrorResult(new GalritecApiResult(), null);

			return Program.ServiceClient.AddItemGiftList(giftListId, sku, qty, vtexClientId);
		}

		/// <summary>
		/// Takes no order or client id, only the list, the sku and the quantity to remove.
		/// </summary>
		[HttpGet]
		public GalritecApiResult RemoveItemGiftList(int giftListId, string sku, decimal qty)
		{
			if (Program.Offline)
				return ObjectExtension.GetErrorResult(new GalritecApiResult(), null);

			return Program.ServiceClient.RemoveItemGiftList(giftListId, sku, qty);
		}

		[HttpPost]
		public AddCustomerResult AddCustomer(CreateCustomerRequest request)
		{
			if (Program.Offline)
				return ObjectExtension.GetErrorResult(new AddCustomerResult(), null);

			return Program.ServiceClient.AddCustomer(request);
		}

		/// <summary>
		/// While offline, the error result is built from an AddCustomerResult although the declared
		/// return type is GalritecApiResult.
		/// </summary>
		[HttpPost]
		public GalritecApiResult AddCustomerAddress(VtexAddress request)
		{
			if (Program.Offline)
				return ObjectExtension.GetErrorResult(new AddCustomerResult(), null);

			return Program.ServiceClient.AddCustomerAddress(request);
		}

		/// <summary>
		/// profileUserId is optional; customerDocument and customerEmail are both forwarded even
		/// when one of them is empty.
		/// </summary>
		[HttpGet]
		public GetCustomerByDocumentResult GetCustomerByDocument(string customerDocument, string customerEmail, string profileUserId = null)
		{
			if (Program.Offline)
				return ObjectExtension.GetErrorResult(new GetCustomerByDocumentResult(), null);

			return Program.ServiceClient.GetCustomerByDocument(customerDocument, customerEmail, profileUserId);
		}

		[HttpGet]
		public CustomerAddressVtexResult GetCustomerAddress(string customerDocument, string vtexId)
		{
			if (Program.Offline)
				return ObjectExtension.GetErrorResult(new CustomerAddressVtexResult(), null);

			return Program.ServiceClient.GetCustomerAddress(customerDocument, vtexId);
		}

		[HttpPost]
		public GalritecApiResult ModifyCustomer(VtexCustomer request)
		{
			if (Program.Offline)
				return ObjectExtension.GetErrorResult(new GalritecApiResult(), null);

			return Program.ServiceClient.ModifyCustomer(request);
		}

		[HttpPost]
		public GalritecApiResult ModifyCustomerAddress(VtexAddress request)
		{
			if (Program.Offline)
				return ObjectExtension.GetErrorResult(new GalritecApiResult(), null);

			return Program.ServiceClient.ModifyCustomerAddress(request);
		}

		/// <summary>
		/// POST, so the sku list can travel in the body; the reply reuses ProductResult, the same
		/// type ProductController returns.
		/// </summary>
		[HttpPost]
		public ProductResult GetProducts(GiftListItemSkuList request)
		{
			if (Program.Offline)
				return ObjectExtension.GetErrorResult(new ProductResult(), null);

			return Program.ServiceClient.GetProducts(request);
		}

		/// <summary>
		/// Needs both the member id and the list id, passed to the service in that order, member
		/// first.
		/// </summary>
		[HttpGet]
		public GalritecApiResult RemoveMemberList(int GiftListMemberId, int GiftListId)
		{
			if (Program.Offline)
				return ObjectExtension.GetErrorResult(new GalritecApiResult(), null);
			return Program.ServiceClient.RemoveMemberList(GiftListMemberId, GiftListId);
		}

		#endregion
	}
}
