/*
 * Exposes loyalty credit operations over HTTP: a balance query, and a transaction that is started
 * and then confirmed or cancelled. Each action first checks Program.Offline. When it is set, the
 * action returns the error result that ObjectExtension.GetErrorResult builds from a fresh result
 * object. Otherwise it forwards its arguments unchanged to Program.ServiceClient and returns that
 * reply as is.
 */
using System.Net.Http;
using System.Web.Http;

using Galritec.Model;
using Galritec.Model.Loyalty;

namespace Galritec.Client
{
	public class CreditController : BaseApiController
	{
		#region -- API --

		/// <summary>
		/// This is a GET action, so customerDocument and storeCode are bound from the query string.
		/// </summary>
		[HttpGet]
		public GetBalanceResult GetCreditBalance(string customerDocument, string storeCode)
		{
			if (Program.Offline)
				return ObjectExtension.GetErrorResult(new GetBalanceResult(), null);

			return Program.ServiceClient.GetCreditBalance(customerDocument, storeCode);
		}

		[HttpPost]
		public CreditTransactionResult StartCreditTransaction(CreditTransactionRequest request)
		{
			if (Program.Offline)
				return ObjectExtension.GetErrorResult(new CreditTransactionResult(), null);

			return Program.ServiceClient.StartCreditTransaction(request);
		}

		[HttpPost]
		public GalritecApiResult ConfirmCreditTransaction(ConfirmCreditTransactionRequest request)
		{
			if (Program.Offline)
				return ObjectExtension.GetErrorResult(new GalritecApiResult(), null);

			return Program.ServiceClient.ConfirmCreditTransaction(request);
		}

		[HttpPost]
		public GalritecApiResult CancelCreditTransaction(CancelCreditTransactionRequest request)
		{
			if (Program.Offline)
				return ObjectExtension.GetErrorResult(new GalritecApiResult(), null);

			return Program.ServiceClient.CancelCreditTransaction(request);
		}

		#endregion
	}
}
