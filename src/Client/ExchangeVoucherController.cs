/*
 * Exposes a voucher value query by store and customer document, returning GetErrorResult(null)
 * instead of calling SyncClient while Program.Offline is set.
 */
using System.Web.Http;
using Galritec.Model;

namespace Galritec.Client
{
    public class ExchangeVoucherController : BaseApiController
    {
        [HttpGet]
        public QueryVoucherValueResult QueryVoucherValue(string storeCode, string customerDocument)
        {
            if (Program.Offline)
            {
                var error = new QueryVoucherValueResult();
                return error.GetErrorResult(null);
            }
            return Program.SyncClient.QueryVoucherValue(storeCode, customerDocument);
        }
    }
}
