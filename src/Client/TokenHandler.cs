/*
 * Sits in an HttpClient handler chain, rewriting token request addresses before sending and adding
 * a header to each response.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace Galritec.Client
{
    public class TokenHandler : DelegatingHandler
    {
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, System.Threading.CancellationToken cancellationToken)
        {
            // The URI is lowercased first, so "/Token" also matches; a query string after the path
            // makes EndsWith fail.
            if (request.RequestUri.AbsoluteUri.ToLower().EndsWith("/token"))
            {
                request.RequestUri = new Uri(request.RequestUri.AbsoluteUri.ToLower().Replace("/token", "/api/fidelidade/token"));
            }

            return base.SendAsync(request, cancellationToken).ContinueWith(
            (task) =>
            {
                HttpResponseMessage response = task.Result;
                // The header allows any origin.
                response.Headers.Add("Access-Control-Allow-Origin", "*");

                return response;
            });
        }
    }
}
