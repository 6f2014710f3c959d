using System;

using System.Net.Http;
using System.Web.Http;

using Galritec.Model;

namespace Galritec.Client
{
	public class StatisticsController : BaseApiController
	{
		#region - - API - -

		/// <summary>
		/// Offline, the central service is not called; a call that fails and so turns the client
		/// offline returns the error result wrapping the reply it returned.
		/// </summary>
		[HttpGet]
		public GetStoreFlagsResult GetStoreFlags(string storeCode)
		{
			var result = new GetStoreFlagsResult();

			if (Program.Offline)
				return ObjectExtension.GetErrorResult(result, null);

			result = Program.ServiceClient.GetStoreFlags(storeCode);

			if (Program.Offline)
				return ObjectExtension.GetErrorResult(result, null);

			VerifyUpdateAvailable(result);

			return result;
		}

		/// <summary>
		/// Marks the client as up to date when the version the server reports is not newer than
		/// this assembly, e.g. remote 1.2.0 against local 1.3.0 gives true.
		/// </summary>
		private static void VerifyUpdateAvailable(GetStoreFlagsResult result)
		{
			if (string.IsNullOrWhiteSpace(result.CurrentClientVersion))
				return;

			// A version string that is not in dotted numeric form makes System.Version throw.
			var remote = new System.Version(result.CurrentClientVersion);
			var actual = new System.Version(System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());

			result.ClientUpdated = remote.CompareTo(actual) <= 0;

		}

		/// <summary>
		/// Unlike most actions, this goes through the sync client instead of the service client.
		/// </summary>
		[HttpGet]
		public GalritecApiResult GetParameterList(string parameterList)
		{
			if (Program.Offline)
				return ObjectExtension.GetErrorResult(new GalritecApiResult(), null);

			return Program.SyncClient.GetParameterList(parameterList);
		}

		#endregion
	}
}
