/*
 * Gets a bearer token for the service client through an OAuth password grant. It reuses the
 * current token while it is still valid for the same URL. Refresh runs under a lock, so concurrent
 * callers make one request at a time. A failed request comes back as the passed-in token, or a new
 * one, with Error set. Along the way it switches the program's online state and can clear the
 * client's stored credentials or mark the client unauthorized.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using Galritec.Model;

namespace Galritec.Client.Framework
{
    public class TokenMananger
    {
        private readonly GalritecServiceClient client;

        public TokenMananger(GalritecServiceClient client)
        {
            this.client = client;
        }

        private readonly object _lock = new object();

        public TokenResult Refresh(TokenResult currentToken)
        {
            lock (_lock)
            {
                if (!string.IsNullOrWhiteSpace(currentToken?.access_token))
                {
                    // Reuse needs a non-blank access token, the same base URL the client has now,
                    // and more than five minutes left. A token that expires in four minutes is
                    // replaced now.
                    if (currentToken?.Url == this.client.Url && currentToken?.ExpiresDateTime > DateTime.Now.AddMinutes(5))
                    {
                        return currentToken;
                    }
                }

                var httpHandler = new HttpClientHandler()
                {
                    UseDefaultCredentials = true
                };

                using (var httpClient = new HttpClient(httpHandler))
                {
                    httpClient.DefaultRequestHeaders.Clear();
                    httpClient.DefaultRequestHeaders.Add("ClientId", this.client.ClientId);
                    httpClient.DefaultRequestHeaders.Add("StoreCode", this.client.StoreCode);
                    httpClient.DefaultRequestHeaders.Add("TerminalCode", this.client.TerminalCode);
                    httpClient.DefaultRequestHeaders.Add("ClientRevision", this.client.ClientRevision);
                    httpClient.Timeout = new TimeSpan(0, 0, 15);
                    // Url is joined by plain concatenation, so it needs a trailing slash: .../api/
                    // gives .../api/Token.
                    var tokenUri = new Uri(this.client.Url + "Token", UriKind.RelativeOrAbsolute);

                    try
                    {
                        var ctn = new FormUrlEncodedContent(new Dictionary<string, string> { { "grant_type", "password" }, { "username", this.client.UserName }, { "password", this.client.Password } });
                        var response = httpClient.PostAsync(tokenUri, ctn).Result;
                        var content = "";

                        // The body is read as a string, then as UTF-8 bytes, and stays empty if
                        // both reads fail, so the error paths below still have text to report.
                        try { content = response.Content.ReadAsStringAsync().Result; }
                        catch
                        {
                            try { content = Encoding.UTF8.GetString(response.Content.ReadAsByteArrayAsync().Result); }
                            catch { }
                        }

                        if (response.IsSuccessStatusCode)
                        {
                            Program.SetClientOnline();
                            var tokenResult = JsonConvert.DeserializeAnonymousType(content, new TokenResult());
                            // Stamping the URL lets the reuse check above match this token on
                            // later calls.
                            tokenResult.Url = this.client.Url;
                            return tokenResult;
                        }
                        else if (response.StatusCode == HttpStatusCode.NotFound)
                        {
                            throw new UnauthorizedAccessException($"O endereço informado: {tokenUri} não foi encontrado.");
                        }
                        else if (response.StatusCode == HttpStatusCode.BadRequest)
                        {
                            // A 400 marks the client unauthorized and skips the JSON error parsing
                            // below, so the credentials are not cleared on this path.
                            this.client.Authorized = false;
                            throw new UnauthorizedAccessException($"Acesso não autorizado. Verifique as credenciais.");
                        }

                        var definition = new { error = "", error_description = "" };
                        var tokenError = "";
                        try
                        {
                            var error = JsonConvert.DeserializeAnonymousType(content, definition);
                            // When the Contains extension matches the description against the two
                            // listed messages, the stored user name and password are both cleared.
                            if (error.error_description.Contains(new[] { "O usuário não está ativo", "Usuário ou senha incorretos" }))
                                this.client.UserName = this.client.Password = string.Empty;
                            tokenError = $"{error.error}. {error.error_description}";
                        }
                        catch
                        {
                            // When the body does not have the error JSON shape, the message falls
                            // back to the reason phrase, the status and the raw body.
                            tokenError = $"{response.ReasonPhrase} ({response.StatusCode}): {content}";
                        }
                        throw new UnauthorizedAccessException(tokenError);
                    }
                    catch (Exception ex)
                    {
                        // Every exception in the try ends up here, including the ones thrown
                        // above. The client goes offline unless KeepOnline is set. The caller gets
                        // the old token back, still holding its access token, with Error filled
                        // in.
                        if (!this.client.KeepOnline) Program.SetClientOffline(CoreMethods.Token);

                        currentToken = currentToken ?? new TokenResult();
                        currentToken.Error = ex.GetCompleteExceptionMessage();
                        currentToken.AddError(ex);
                        return currentToken;
                    }
                }
            }
        }
    }
}
