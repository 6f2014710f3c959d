using System.Net.Http;
using System.Web.Http;

using Galritec.Client;
using Galritec.Model;

namespace Galritec.WebApi
{
    /// <summary>
    /// Declares no members of its own; all behaviour comes from BaseApiController.
    /// </summary>
    public class FidelidadeController : BaseApiController
    {
    }
}
