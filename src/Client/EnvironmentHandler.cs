using System.Net.Http;
using System.Threading.Tasks;

namespace Galritec.Client
{
    public class EnvironmentHandler : DelegatingHandler
    {
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, System.Threading.CancellationToken cancellationToken)
        {
            // Both flags are set for this request only, so any port other than 2010 or 2011 leaves
            // Staging and Validation both false for it.
            Program.Staging = request.RequestUri.Port == 2010;
            Program.Validation = request.RequestUri.Port == 2011;

            // Reading task.Result rethrows a failed inner send as an AggregateException.
            return base.SendAsync(request, cancellationToken).ContinueWith(task => { return task.Result; });
        }
    }
}
