/*
 * Handles client setup and status. SetProduct writes product and terminal details to the local
 * ClientInfo table on a background thread. GetClientStatus tries a settings call while offline and
 * reports the Offline flag. GetClientInformationSynthesis checks an hourly access key, then
 * returns tenant, store, terminal and client ids from the local database.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Linq;
using System.Web.Http;
using System.Web.Http.SelfHost;
using Ionic.Zip;
using Galritec.Model;
using System.Data;
using System.IO;
using System.Net.Http.Headers;
using System.Data.SqlClient;

namespace Galritec.Client
{
    public class ClientController : BaseApiController
    {
        [HttpPost]
        public void SetProduct(SetProductRequest request)
        {
            // The write runs on a thread-pool thread, so the action returns before it happens and
            // failures only reach the log.
            ThreadPool.QueueUserWorkItem(c =>
            {
                try
                {
                    using (var context = new GalritecDataModelContainer())
                    {
                        // With no WHERE clause, every ClientInfo row gets these values; @p0 to @p4
                        // map in order to Path, ProductName, StoreCode, TerminalCode and Revision.
                        context.Database.ExecuteSqlCommand("UPDATE ClientInfo SET Path = @p0, SourcePos = @p1, StoreCode = @p2, TerminalCode = @p3, Revision = @p4",
                                                                request.Path, request.ProductName, request.StoreCode, request.TerminalCode, request.Revision);
                    }
                }
                catch (Exception ex)
                {
                    Program.LogInfo("Falha ao gravar os dados do produto: " + ex.GetCompleteExceptionMessage(), false, true);
                }
            });
        }


        [HttpGet]
        public bool GetClientStatus()
        {
            try
            {
                // The settings call with the database size is tried only while offline; exceptions
                // are swallowed and the flag is read afterwards.
                if (Program.Offline)
                {
                    var databaseSize = Program.GetDatabaseSize();
                    Program.ServiceClient.GetSettings(Program.ClientInfo.ClientId, Program.ClientInfo.ClientVersion, Program.ClientInfo.StoreCode, Program.ClientInfo.TerminalCode, "Client", Program.ClientInfo.SourcePos, Program.ClientInfo.Revision, databaseSize);
                }
            }
            catch
            { }

            return Program.Offline;
        }

        /// <summary>
        /// Retorna a sintese de todas as informações necessárias de um cliente
        /// </summary>
        /// <param name="storeCode">Código da loja</param>
        /// <param name="terminalCode">Código do Terminal PDV</param>
        /// <param name="galritecKey">Chave única</param>
        /// <returns>Retorna a síntese com resultado positivo ou falso</returns>
        [HttpGet]
        public ClientSynthesisResult GetClientInformationSynthesis(string storeCode, string terminalCode, string galritecKey)
        {
            // Result stays false unless every check passes; any exception, such as no ClientInfo
            // row for the store, lands in the empty catch with no message.
            ClientSynthesisResult result = new ClientSynthesisResult() { Result = false };
            try
            {
                if (storeCode.IsNullOrEmpty() || terminalCode.IsNullOrEmpty() ||
                    galritecKey.IsNullOrEmpty())
                {
                    result.Message = $"Dados do Client não informados.";
                    result.Result = false;
                    return result;
                }

                //Validando chave única
                var key = storeCode + terminalCode + "#ACCESS_KEY_SALT_PLACEHOLDER" + DateTimeBrazil.Now.ToString("yyyyMMddHH00");
                // The key is store code, terminal code, a fixed salt and the Brazil hour with
                // minutes fixed to 00, Base64 of UTF-8; a key made at 14:05 matches until 14:59.
                key = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(key));
                if (key != galritecKey)
                {
                    result.Message = $"Chave de acesso não confere.\n Contate o administrador do sistema.";
                    result.Result = false;
                    return result;
                }

                using (var context = new GalritecDataModelContainer())
                {
                    var terminalNumber = 1;
                    // TryParse sets 0 on failure, so a non-numeric code gives 0, not the starting
                    // 1; "03" and "3" both give 3.
                    int.TryParse(terminalCode, out terminalNumber);
                    var client = context.ClientInfo.Where(it => it.StoreCode == storeCode).FirstOrDefault();
                    // Only the store's first ClientInfo row is compared numerically, so a stored
                    // "003" matches "3"; a non-numeric stored code throws into the catch.
                    if (!client.TerminalCode.IsNullOrEmpty() && int.Parse(client.TerminalCode) == terminalNumber)
                    {
                        var tenant = context.Tenant.FirstOrDefault();
                        result.TenantId = tenant.Id;
                        result.StoreCode = client.StoreCode;
                        result.TerminalCode = client.TerminalCode;
                        result.ClientId = client.ClientId;
                        result.Result = true;
                    }
                }
            }
            catch (Exception)
            {
            }

            return result;
        }
    }
}
