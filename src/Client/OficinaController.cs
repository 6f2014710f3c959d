/*
 * Order endpoints for an ecommerce link: listing orders for a store, reading one, recording its
 * ecommerce order id and setting an item quantity. Unlike the other controllers, these calls go to
 * Program.SyncClient, not Program.ServiceClient. While Program.Offline is set, each call is
 * skipped with an error result built by ObjectExtension.GetErrorResult.
 */
using System.Net.Http;
using System.Web.Http;

using Galritec.Model;

namespace Galritec.Client
{
	public class OficinaController : BaseApiController
	{
		#region -- API --

		#region -- Ecommerce --
		
		[HttpGet]
		public EnumEcommerceResult EnumEcommerce(string storeCode)
		{
			if (Program.Offline)
				return ObjectExtension.GetErrorResult(new EnumEcommerceResult(), null);

			return Program.SyncClient.OficinaEnumEcommerce(storeCode);
		}

		[HttpGet]
		public QueryEcommerceResult QueryEcommerce(string orderId)
		{
			if (Program.Offline)
				return ObjectExtension.GetErrorResult(new QueryEcommerceResult(), null);

			return Program.SyncClient.OficinaQueryEcommerce(orderId);
		}

		[HttpGet]
		public GalritecApiResult SetEcommerceOrderId(string orderId, string ecommerceOrderId)
		{
			if (Program.Offline)
				return ObjectExtension.GetErrorResult(new GalritecApiResult(), null);

			return Program.SyncClient.OficinaSetEcommerceOrderId(orderId, ecommerceOrderId);
		}

		/// <summary>
		/// The quantity is a whole int here, unlike the decimal quantities used by the presale and
		/// gift list actions.
		/// </summary>
		[HttpGet]
		public GalritecApiResult SetEcommerceItemQuantity(string orderId, string itemId, int quantity)
		{
			if (Program.Offline)
				return ObjectExtension.GetErrorResult(new GalritecApiResult(), null);

			return Program.SyncClient.OficinaSetEcommerceItemQuantity(orderId, itemId, quantity);
		}

		#endregion


		#endregion
	}
}
