/*
 * Records loyalty transaction confirmations and answers campaign queries for a local client that
 * may be offline. ConfirmaOperacao checks the NSU and then queues background work without waiting
 * for it: it updates the local Entity Framework records through ConfirmLocal, inserts a
 * ConfirmTransaction row into a SQLite file and, when online, calls the back end and then marks
 * that row. The HTTP reply is built only from the synchronous part. ModifySale forwards to the
 * sync client when online. ConsultaCampanha asks the service first and falls back to the local
 * QueryCampaign when offline or for an offline client.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SQLite;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Web.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Galritec.Client;
using Galritec.Model;

namespace Galritec.WebApi
{
    public partial class FidelidadeController : BaseApiController
    {
        [HttpGet]
        public ConfirmaOperacaoResult ConfirmaOperacao(string codigoLoja, string nsu, bool confirma, string saleNumber = null)
        {
            // Only the invalid-NSU branch and the outer catch change this object, so a valid NSU
            // returns it with its defaults.
            var result = new ConfirmaOperacaoResult();
            try
            {
                #region Verificar NSU

                // For an NSU that fails IsValidTransaction, the method records a message through
                // AddSucess and returns before any local or remote work is queued.
                if (!StringExtension.IsValidTransaction(nsu))
                {
                    result.AddSucess(string.Format("Confirmação da operação não será realizada pois o NSU ({0}) está incorreto e a venda não foi salva, pois esse client nunca foi sincronizado.", nsu));
                    return result;
                }

                #endregion

                // Each failure sleeps before the next try, so ten failures wait 10 × 2.5 s = 25 s
                // in total, or 10 × 60 s = 10 min while Downloading is set. ConfirmLocal is called
                // with cancel false, so this path only confirms or rejects.
                ThreadPool.QueueUserWorkItem(c =>
                {
                    for (var i = 0; i < 10; i++)
                    {
                        try
                        {
                            ConfirmLocal(codigoLoja, nsu, confirma, false, saleNumber);
                        }
                        catch (Exception ex)
                        {
                            Thread.Sleep(Program.Downloading ? 60000 : 2500);
                            // Only the last failed attempt is logged, so earlier failures leave no
                            // trace.
                            if (i == 9)
                                Program.LogInfo("Exceção em ConfirmLocal (confirma, true): " + ex.GetCompleteExceptionMessage(true), false, true);
                            continue;
                        }
                        break;
                    }
                });

                // An offline client stops after the local confirmation: it gets no
                // ConfirmTransaction row and no service call.
                if (Program.ClientInfo.OfflineClient)
                    return result;

                // Runs on its own thread-pool item with no ordering against the update work below,
                // which is why that update checks how many rows it changed.
                ThreadPool.QueueUserWorkItem(c =>
                {
                    // Up to 30 attempts with a 10 s pause after each failure, which is 300 s at
                    // most, or 30 min while downloading.
                    for (var i = 0; i < 30; i++)
                    {
                        try
                        {
                            using (var connection = new SQLiteConnection("Data Source=" + AppDomain.CurrentDomain.BaseDirectory +
                                                                     "Galritec.db;Version=3;FailIfMissing=False;Cache=shared;PRAGMA journal_mode=DELETE;"))
                            {
                                connection.Open();
                                using (var sqlCommand = connection.CreateCommand())
                                {
                                    // Cancel and Retries start at 0, and DateTime is left unset
                                    // until the service call succeeds.
                                    sqlCommand.CommandText = "INSERT INTO ConfirmTransaction (TenantId, StoreCode, TransactionNumber, Confirm, Cancel, Retries, SaleNumber) VALUES (@TenantId, @StoreCode, @TransactionNumber, @Confirm, 0, 0, @SaleNumber)";
                                    sqlCommand.Parameters.Add(new SQLiteParameter("@TenantId", Program.TenantId));
                                    sqlCommand.Parameters.Add(new SQLiteParameter("@StoreCode", codigoLoja));
                                    sqlCommand.Parameters.Add(new SQLiteParameter("@TransactionNumber", nsu));
                                    sqlCommand.Parameters.Add(new SQLiteParameter("@Confirm", confirma));
                                    // A null sale number is stored as database NULL, since the
                                    // parameter needs a non-null object.
                                    sqlCommand.Parameters.Add(new SQLiteParameter("@SaleNumber", (object)saleNumber ?? DBNull.Value));

                                    sqlCommand.ExecuteNonQuery();
                                }
                                connection.Close();
                            }
                        }
                        catch (Exception ex)
                        {
                            Thread.Sleep(Program.Downloading ? 60000 : 10000);
                            if (i == 29)
                                Program.LogInfo("Exceção em ConfirmaOperacao (Add ConfirmTransaction): " + ex.GetCompleteExceptionMessage(true), false, true);
                            continue;
                        }
                        break;
                    }
                });

                // When Offline is set, the inserted row stays with Retries 0 and no DateTime, and
                // the back end is not called here.
                if (!Program.Offline)
                {
                    // The HTTP reply does not wait for this work. The work keeps the back end's
                    // result in its own object, so the method returns its result unchanged.
                    ThreadPool.QueueUserWorkItem(c =>
                    {
                        var serviceResult = new ConfirmaOperacaoResult();
                        // A call whose Resultado is false without throwing is repeated at once
                        // with no pause. Only an exception triggers the sleep, so five such
                        // results end the loop quickly.
                        for (var i = 0; i < 5; i++)
                        {
                            try
                            {
                                serviceResult = Program.ServiceClient.ConfirmaOperacao(codigoLoja, nsu, confirma, saleNumber);
                                if (serviceResult.Resultado)
                                    break;
                            }
                            catch (Exception ex)
                            {
                                Thread.Sleep(Program.Downloading ? 60000 : 2500);
                                if (i == 4)
                                    Program.LogInfo("Exceção em ConfirmaOperacao (Service): " + ex.GetCompleteExceptionMessage(true), false, true);
                                // After an exception, serviceResult keeps the object from the last
                                // successful call, or the fresh one if none succeeded, with Result
                                // set to false and the unavailable message.
                                serviceResult.Result = false;
                                serviceResult.Message = "Serviço indisponível";
                            }
                        }

                        // The update is queued only after the service loop has finished, so it
                        // reads the final serviceResult.
                        ThreadPool.QueueUserWorkItem(
                            d =>
                            {
                                for (var i = 0; i < 30; i++)
                                {
                                    try
                                    {
                                        using (
                                            var connection = new SQLiteConnection("Data Source=" + AppDomain.CurrentDomain.BaseDirectory +
                                                                                  "Galritec.db;Version=3;FailIfMissing=False;Cache=shared;PRAGMA journal_mode=DELETE;"))
                                        {
                                            connection.Open();
                                            using (var command = connection.CreateCommand())
                                            {
                                                // A confirmed back end reply stamps DateTime, and
                                                // any other outcome sets Retries to 1. In both cases
                                                // the row is found by tenant, store code and NSU.
                                                if (serviceResult.Resultado)
                                                {
                                                    command.CommandText = "UPDATE ConfirmTransaction SET DateTime = @DateTime" +
                                                                " WHERE TenantId = @TenantId AND StoreCode = @StoreCode AND TransactionNumber = @TransactionNumber";
                                                }
                                                else
                                                {
                                                    command.CommandText = "UPDATE ConfirmTransaction SET Retries = 1" +
                                                                " WHERE TenantId = @TenantId AND StoreCode = @StoreCode AND TransactionNumber = @TransactionNumber";
                                                }

                                                command.Parameters.Add(new SQLiteParameter("@TenantId", Program.TenantId));
                                                command.Parameters.Add(new SQLiteParameter("@StoreCode", codigoLoja));
                                                command.Parameters.Add(new SQLiteParameter("@TransactionNumber", nsu));
                                                // Both statements share this parameter set, and only
                                                // the success statement refers to @DateTime.
                                                command.Parameters.Add(new SQLiteParameter("@DateTime", DateTimeBrazil.Now));
                                                // No row yet means the insert work has not saved
                                                // it: this tries again.
                                                if (command.ExecuteNonQuery() == 0)
                                                    throw new InvalidOperationException("Confirmação " + nsu + " ainda não gravada.");
                                            }
                                            connection.Close();
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Pause rules match the insert loop: 10 s, or 60 s while
                                        // downloading, and only attempt 30 is logged.
                                        Thread.Sleep(Program.Downloading ? 60000 : 10000);
                                        if (i == 29)
                                            Program.LogInfo("Exceção em ConfirmaOperacao (Update ConfirmTransaction): " + ex.GetCompleteExceptionMessage(true), false, true);
                                        continue;
                                    }
                                    break;
                                }
                            });
                    });
                }
            }
            catch (Exception ex)
            {
                // This catch covers only the checks and the queuing. Failures inside the queued
                // work are handled by their own retry loops.
                Program.LogInfo("Exceção no método ConfirmaOperacao: " + ex.GetCompleteExceptionMessage(true), false, true);
                result.Result = false;
                result.Message = "Serviço indisponível";
            }

            return result;
        }

        [HttpPost]
        public GalritecApiResult ModifySale(ModifySaleRequest request)
        {
            // Offline callers get the error result from GetErrorResult, and the sync client is not
            // contacted.
            if (Program.Offline)
                return new GalritecApiResult().GetErrorResult<GalritecApiResult>();

            return Program.SyncClient.ModifySale(request);
        }

        /// <summary>
        /// Every ProgramTransaction with the given NSU is updated in Id order and saved one at a
        /// time. If none match, nothing is written and no exception is raised, so the caller's
        /// retry loop stops after one pass.
        /// </summary>
        private void ConfirmLocal(string storeCode, string transactionNumber, bool confirm, bool cancel, string saleNumber = null)
        {
            using (var db = new GalritecDataModelContainer())
            {
                Program.EnsureConnection(db);
                foreach (var programTransaction in db.ProgramTransaction.Where(it => it.TransactionNumber == transactionNumber).OrderBy(it => it.Id).ToList())
                {
                    // Clearing Uploaded marks the transaction for upload again with its new state.
                    programTransaction.Uploaded = false;
                    programTransaction.Pending = false;
                    programTransaction.Confirmed = confirm;

                    if (programTransaction.Sale != null)
                    {
                        programTransaction.Sale.Pending = false;
                        programTransaction.Sale.Confirmed = confirm;

                        // Example: a sale numbered A1 that gets saleNumber B2 ends with
                        // PreSaleNumber A1 and SaleNumber B2. A blank saleNumber or the same
                        // number leaves both fields unchanged.
                        if (!string.IsNullOrWhiteSpace(saleNumber) && programTransaction.Sale.SaleNumber != saleNumber)
                        {
                            programTransaction.Sale.PreSaleNumber = programTransaction.Sale.SaleNumber;
                            programTransaction.Sale.SaleNumber = saleNumber;
                        }
                    }

                    // A cancel forces Confirmed to true whatever confirm was. Without cancel, the
                    // existing Cancel value is left as it was.
                    if (cancel)
                    {
                        programTransaction.Confirmed = true;
                        programTransaction.Cancel = true;

                        if (programTransaction.Sale != null)
                        {
                            programTransaction.Sale.Cancel = true;
                        }
                    }

                    // Runs after the cancel step so each activation copies the transaction's final
                    // Pending, Confirmed and Cancel values.
                    foreach (var campaignActivation in programTransaction.CampaignActivation)
                    {
                        campaignActivation.Pending = programTransaction.Pending;
                        campaignActivation.Confirmed = programTransaction.Confirmed;
                        campaignActivation.Cancel = programTransaction.Cancel;
                    }

                    // Marking the entity Modified makes SaveChanges write the transaction row even
                    // if change tracking did not pick it up.
                    db.Entry(programTransaction).State = EntityState.Modified;

                    Program.SaveChanges(db);
                }
            }
        }

        [HttpPost]
        public ConsultaCampanhaResult ConsultaCampanha(ConsultaCampanha operation)
        {
            // These defaults, with empty lists, are what the catch path returns if the exception
            // comes before any other result is assigned.
            var result = new ConsultaCampanhaResult()
            {
                Result = true,
                Message = "",
                Nsu = "",
                CampanhasAtivadas = new List<CampanhaAtivada>(),
                CampanhasConflito = new List<CampanhaAtivada>(),
                CamposCadastro = new List<CampanhaCampoCadastro>(),
                CampanhasBrindeAdicionar = new List<CampanhaAtivada>()
            };

            try
            {
                // An offline client always answers from local data and never calls the service.
                if (Program.ClientInfo.OfflineClient)
                    return QueryCampaign(operation);

                if (!Program.Offline)
                {
                    result = Program.ServiceClient.ConsultaCampanha(operation);

                    // Offline is read again after the call. The service result is returned only if
                    // it still reads false. Otherwise it is replaced by the local query, and the
                    // log line below records that switch.
                    if (!Program.Offline)
                        return result;
                }
                Program.LogInfo("Consultando campanha offline.", true, true);
                result = QueryCampaign(operation);
            }
            catch (Exception ex)
            {
                Program.LogInfo("Exceção no método ConsultaCampanha: " + ex.GetCompleteExceptionMessage(true), false, true);
                // The catch changes whichever result the variable holds at that point, which can
                // be the service result rather than the defaults.
                result.Result = false;
                result.Message = "Serviço indisponível";
            }

            return result;
        }
    }
}
