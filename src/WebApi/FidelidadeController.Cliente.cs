/*
 * Passes the POS's loyalty requests on to the cloud. The customer lookup and the token request go
 * through Program.ServiceClient. While Program.Offline is set, both answer with their
 * GetErrorResult instead. The change-balance confirmation posts the request as JSON to the URL
 * carried in request.dados. Any exception there becomes a result with a fixed message.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Web.Http;
using Newtonsoft.Json;
using Galritec.Client;
using Galritec.Model;

namespace Galritec.WebApi
{
    public partial class FidelidadeController
    {
        [HttpGet]
        public ConsultaClienteResult ConsultaCliente(string documentoFidelidade, string codigoLoja, string codigoVendedor = null, bool consultaCompleta = false)
        {
            // No call is made while offline, so the POS gets the error form of the result.
            if (Program.Offline)
                return new ConsultaClienteResult().GetErrorResult();

            return Program.ServiceClient.ConsultaCliente(documentoFidelidade, codigoLoja, codigoVendedor, consultaCompleta);
        }

        /// <summary>
        /// Confirms the change balance with the tenant's loyalty web service at request.dados.Url.
        /// </summary>
        [HttpPost]
        public ConfirmaTrocaResult ConfirmarSaldoTroca(ConfirmaTrocaRequest request)
        {
            try
            {
                // The target comes from each request, not from Program.ServiceClient.
                using (var client = new HttpClient())
                {
                    var response = client.PostAsync(request.dados.Url, new StringContent(request.AsJson(), Encoding.UTF8, "application/json")).Result;
                    // The body is deserialized as it comes, and any failure on the way, such as a
                    // network error or bad JSON, falls into the catch.
                    return JsonConvert.DeserializeObject<ConfirmaTrocaResult>(response.Content.ReadAsStringAsync().Result);
                }
            }
            catch (Exception ex)
            {
                // The full exception chain goes to the log, while the POS only sees the generic
                // message.
                Program.LogInfo("Exceção no método ConfirmarSaldoTroca: " + ex.GetCompleteExceptionMessage(true), false, true);
                return new ConfirmaTrocaResult { mensagem = "Serviço indisponível" };
            }
        }

        /// <summary>
        /// TokenHandler sends every "/token" request here: the POS gets the token this client holds for the cloud.
        /// </summary>
        [HttpPost]
        public TokenResult Token()
        {
            if (Program.Offline)
                return new TokenResult().GetErrorResult();

            return Program.ServiceClient.GetTokenAndRefreshHeaders();
        }
    }
}
