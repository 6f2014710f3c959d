/*
 * Exposes a GET action that returns an error result when Program.Offline is set, and otherwise
 * forwards token and firstAccess to Program.ServiceClient.
 */
using System.Net.Http;
using System.Web.Http;
using Newtonsoft.Json;
using Galritec.Callback.SalesmanApp;
using Galritec.Model;

namespace Galritec.Client
{
    public class AccountController : BaseApiController
    {
        [HttpGet]
        public CheckConectaTokenResult CheckConectaToken(string token, bool firstAccess)
        {
            if (Program.Offline)
                return new CheckConectaTokenResult().GetErrorResult(null);
            return Program.ServiceClient.CheckConectaToken(token, firstAccess);
        }
    }
}
