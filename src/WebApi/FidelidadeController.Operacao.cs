/*
 * Records loyalty sales and cancellations for a store terminal, against the central service when
 * it can be reached and in the local database when it cannot. ProcessaOperacao first updates the
 * stored store and terminal codes if the request carries new ones. It then sends the operation to
 * the service client or hands it to ProcessOperation, which writes a pending Sale and one
 * ProgramTransaction per active loyalty program. CancelaOperacao queues background work that
 * cancels the sale locally and stores a ConfirmTransaction row, then asks the server to cancel
 * when online. The methods share the static state on Program (ClientInfo, Offline, Downloading,
 * TenantId) and do not lock it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using Galritec.Client;
using Galritec.Model;
using System.Data.Entity;

namespace Galritec.WebApi
{
    public partial class FidelidadeController : BaseApiController
    {
        /// <summary>
        /// Entry point for a sale, return or exchange: a client flagged OfflineClient is always
        /// processed locally, and an online client is processed locally only when Program.Offline
        /// is set before or after the server call. Any exception outside the local step gives
        /// Resultado false with "Serviço indisponível".
        /// </summary>
        [HttpPost]
        public ProcessaOperacaoResult ProcessaOperacao(ProcessaOperacao operation)
        {
            // Default result, replaced by the server's or the local result on every path except
            // the outer catch.
            var result = new ProcessaOperacaoResult { Resultado = true, Mensagem = "" };
            try
            {
                // A null operation skips the code update but still goes on, and ProcessOperation
                // turns it into "Requisição inválida.".
                if (operation != null)
                {
                    // This inner try has an empty catch, so a failure while saving the codes (for
                    // example no ClientInfo row for First) never stops the operation itself.
                    try
                    {
                        // The stored codes are written only when a non-blank code in the request
                        // differs from the one in Program.ClientInfo, so repeated calls with the
                        // same codes cost no database write.
                        var update = false;
                        if (!string.IsNullOrWhiteSpace(operation.CodigoLoja) && operation.CodigoLoja != Program.ClientInfo.StoreCode)
                        {
                            update = true;
                        }
                        if (!string.IsNullOrWhiteSpace(operation.CodigoTerminal) && operation.CodigoTerminal != Program.ClientInfo.TerminalCode)
                        {
                            update = true;
                        }
                        if (update)
                        {
                            using (var dataModel = new GalritecDataModelContainer())
                            {
                                // A blank code in the request keeps the stored one.
                                Program.ClientInfo.StoreCode = string.IsNullOrWhiteSpace(operation.CodigoLoja) ? Program.ClientInfo.StoreCode : operation.CodigoLoja;
                                // Program.ClientInfo is changed in memory before the database row,
                                // so if the save fails the in-memory codes stay changed while the
                                // stored row keeps the old ones.
                                Program.ClientInfo.TerminalCode = string.IsNullOrWhiteSpace(operation.CodigoTerminal) ? Program.ClientInfo.TerminalCode : operation.CodigoTerminal;

                                // Only the first ClientInfo row is updated, and it is flagged
                                // Modified so both code columns are written.
                                var clientInfo = dataModel.ClientInfo.First();
                                clientInfo.StoreCode = Program.ClientInfo.StoreCode;
                                clientInfo.TerminalCode = Program.ClientInfo.TerminalCode;
                                dataModel.Entry(clientInfo).State = EntityState.Modified;
                                Program.SaveChanges(dataModel);
                            }
                        }
                    }
                    catch { }
                }

                // An offline-only client never calls the server.
                if (Program.ClientInfo.OfflineClient)
                {
                    return ProcessOperation(operation);
                }

                // Program.Offline is read again after the server call; the server result is
                // returned only if the flag is still false, otherwise the code falls through and
                // the local result replaces the server's.
                if (!Program.Offline)
                {
                    result = Program.ServiceClient.ProcessaOperacao(operation);
                    if (!Program.Offline)
                    {
                        return result;
                    }
                }

                // Reached when offline at the start or after the server call; the local result is
                // what the caller receives.
                Program.LogInfo("Processando operação offline.", true, true);
                result = ProcessOperation(operation);
            }
            catch (Exception ex)
            {
                Program.LogInfo("Exceção no método ProcessaOperacao: " + ex.GetCompleteExceptionMessage());

                // The message is generic; the full exception text goes only to the log.
                result.Resultado = false;
                result.Mensagem = "Serviço indisponível";
            }

            return result;
        }

        /// <summary>
        /// Stores the operation in the local database as a pending sale so it can be handled later,
        /// and returns the result the caller sees while offline. Requests it cannot accept come
        /// back with Resultado false and a message. Every exception inside the main try is logged
        /// with the request as JSON and gives "Erro ao processar operação offline.". Points are
        /// worked out and stored on the transactions, but the result always reports zero points
        /// credited.
        /// </summary>
        private ProcessaOperacaoResult ProcessOperation(ProcessaOperacao operation)
        {
            var result = new ProcessaOperacaoResult { Resultado = true, Mensagem = "" };

            using (var dataModel = new GalritecDataModelContainer())
            {
                // The connection is made ready before any early return, so even rejected requests
                // open the context.
                Program.EnsureConnection(dataModel);

                if (operation == null)
                {
                    return new ProcessaOperacaoResult { Resultado = false, Mensagem = "Requisição inválida.", Nsu = "" };
                }

                // A request that asks to redeem points is refused here, before any record is
                // built.
                if (operation.PontosResgateFidelidade > 0m)
                {
                    return new ProcessaOperacaoResult { Resultado = false, Mensagem = "O sistema de fidelidade está offline. Não será possível efetuar resgates.", Nsu = "" };
                }

                // With no LastDownloadTime the client has never synchronized; this path gives
                // Resultado true with Nsu "COFFLINE" and zero points, saves nothing, and tells the
                // caller to resend.
                if (!Program.ClientInfo.LastDownloadTime.HasValue)
                {
                    return new ProcessaOperacaoResult { Resultado = true, Mensagem = "Transação deve ser reenviada. Client nunca foi sincronizado com o servidor e não poderá reter as informações offline", Nsu = "COFFLINE", PontosCreditados = 0, MensagemCampanha = "" };
                }

                try
                {
                    // A null document becomes an empty string, and surrounding spaces are removed
                    // before the 30-character limit is checked.
                    var documento = (operation.DocumentoFidelidade ?? "").Trim();
                    if (documento.Length > 30)
                    {
                        return new ProcessaOperacaoResult { Resultado = false, Mensagem = "Documento inválido." };
                    }

                    // With a store found, the current time is UTC moved by that store's UtcOffset;
                    // otherwise DateTimeBrazil.Now is used. currentDate then sets the transaction
                    // number, the sale date default and the transaction validity dates.
                    var store = GetStore(dataModel, operation.CodigoLoja);
                    var currentDate = store != null ? DateTime.UtcNow.ToLocalTime(store.UtcOffset) : DateTimeBrazil.Now;
                    var today = currentDate.Date;

                    // An associated transaction from the caller is kept as the number; otherwise
                    // it is built from the local time in the format yyMMddHHmmssffff, which is 16
                    // digits running from the two-digit year down to ten-thousandths of a second.
                    var transactionNumber = (!string.IsNullOrWhiteSpace(operation.TransacaoAssociada) ? operation.TransacaoAssociada : currentDate.ToString("yyMMddHHmmssffff"));
                    // The sale number is required and limited to 20 characters; this rejection
                    // already carries the transaction number in Nsu.
                    if (string.IsNullOrWhiteSpace(operation.NumeroOperacao) || operation.NumeroOperacao.Length > 20)
                    {
                        return new ProcessaOperacaoResult { Resultado = false, Mensagem = "O número da operação é obrigatório e não pode conter mais do que 20 caracteres.", Nsu = transactionNumber };
                    }

                    // The sale starts as Pending and not Confirmed. A TipoVenda of 0 becomes
                    // SaleTypeEnum.Venda, SaleDate falls back to today's store date, and for
                    // TipoVenda 2 the loyalty total is the net value rather than
                    // ValorCreditoFidelidade.
                    var sale = new Sale
                    {
                        TenantId = Program.TenantId,
                        StoreCode = operation.CodigoLoja,
                        CustomerDocument = documento,
                        SaleDate = operation.DataVenda ?? currentDate.Date,
                        CategoryCode = operation.CategoriaVenda,
                        SaleType = (SaleTypeEnum)(operation.TipoVenda > 0 ? operation.TipoVenda : (byte)SaleTypeEnum.Venda),
                        SaleNumber = operation.NumeroOperacao,
                        DateTime = operation.DataHora,
                        TotalQuantity = operation.QtdeTotal,
                        Subtotal = operation.ValorBruto,
                        Discount = operation.ValorDescontos,
                        Increase = operation.ValorAcrescimos,
                        Total = operation.ValorLiquido,
                        LoyaltyTotal = (operation.TipoVenda == 2 ? operation.ValorLiquido : operation.ValorCreditoFidelidade),
                        DebitPoints = operation.PontosResgateFidelidade,
                        Pending = true,
                        Confirmed = false,
                        CampaignDiscount = operation.ValorDescontosGalritec,
                        TransactionNumber = transactionNumber,
                        TerminalCode = operation.CodigoTerminal,
                        SerieNumber = operation.SerieFiscal,
                        SaleItem = new List<SaleItem>(),
                        SalePayment = new List<SalePayment>(),
                        ProgramTransaction = new List<ProgramTransaction>()
                    };

                    // A null item list leaves the sale with no items.
                    if (operation.Itens != null)
                    {
                        foreach (var it in operation.Itens)
                        {
                            // Item numbers are parsed as Int16: blank or "false" (in any case)
                            // becomes 0, "3" becomes 3, and a non-numeric or out-of-range text
                            // throws, which the catch below turns into an error result.
                            sale.SaleItem.Add(new SaleItem
                            {
                                ItemNumber = Int16.Parse(string.IsNullOrWhiteSpace(it.Item) || it.Item.ToLower() == "false" ? "0" : it.Item),
                                SalesmanCode = it.CodigoVendedor,
                                ProductCode = it.CodigoProduto,
                                ProductClassification = (it.Ncm ?? "").Replace(".", ""),
                                Quantity = it.Qtde,
                                Price = it.PrecoUnitario,
                                Discount = it.Desconto,
                                ItemValue = it.ValorLiquido,
                                EcommerceItem = it.ItemEcommerce,
                                ServiceItem = it.ItemServico,
                                EcommerceQty = it.QtdeEcommerce,
                                ServiceQty = it.QtdeServico,
                                CampaignDiscount = it.ValorDescontoGalritec >= -9999999.99m && it.ValorDescontoGalritec <= 9999999.99m ? it.ValorDescontoGalritec : 0m,
                                ProductBarcode = it.CodigoSku,
                                Gift = it.ItemPresente
                            });
                        }
                    }

                    if (operation.Pagamentos != null)
                    {
                        foreach (var it in operation.Pagamentos)
                        {
                            sale.SalePayment.Add(new SalePayment
                            {
                                PaymentNumber = it.NumeroPagamento,
                                PaymentType = (PaymentTypeEnum)(it.Tipo == 0 ? (byte)PaymentTypeEnum.Dinheiro : it.Tipo),
                                Date = it.Vencimento,
                                Value = it.Valor,
                                SourcePaymentCode = it.Codigo,
                            });
                        }
                    }

                    // The sale is only added to the context here; nothing is written until the
                    // single SaveChanges near the end, which also writes the items, payments and
                    // transactions attached to it.
                    dataModel.Sale.Add(sale);

                    // With no customer document no loyalty credit is given. The request's
                    // ValorCreditoFidelidade is zeroed as well, and every point calculation below
                    // reads that value.
                    if (string.IsNullOrWhiteSpace(documento))
                    {
                        operation.ValorCreditoFidelidade = 0m;
                        sale.LoyaltyTotal = 0m;
                    }

                    // The programs for consumer, salesman and store are looked up separately, and
                    // each one that exists gets its own ProgramTransaction below.
                    var customerProgram = GetCurrentProgram(dataModel, Program.TenantId, TargetEnum.Consumidor, store);
                    var salesmanProgram = GetCurrentProgram(dataModel, Program.TenantId, TargetEnum.Vendedor, store);
                    var storeProgram = GetCurrentProgram(dataModel, Program.TenantId, TargetEnum.Loja, store);
                    // A sale category listed as an exclusion for the consumer program, matched
                    // after trimming and ignoring case, removes the loyalty credit in the same way
                    // as a missing document.
                    if (!string.IsNullOrWhiteSpace(operation.CategoriaVenda) && customerProgram != null)
                    {
                        var exception = dataModel.LoyaltySaleCategoryException.FirstOrDefault(it => it.LoyaltyProgramId == customerProgram.Id && it.ExcludeLoyalty && it.SaleCategoryCode.Trim().ToLower() == operation.CategoriaVenda.Trim().ToLower());
                        if (exception != null)
                        {
                            operation.ValorCreditoFidelidade = 0m;
                            sale.LoyaltyTotal = 0m;
                        }
                    }

                    // These bounds, one day on either side of now, only stand in for a campaign's
                    // missing start or end date, so an open-ended campaign passes the date test.
                    var startDate = DateTimeBrazil.Now.AddDays(-1);
                    var endDate = DateTimeBrazil.Now.AddDays(1);

                    var creditoFidelidade = 0m;
                    if (customerProgram != null)
                    {
                        // Campaign checking runs only for plain sales; returns and exchanges skip
                        // it.
                        if (operation.TipoVenda == (byte)SaleTypeEnum.Venda)
                        {
                            result.MensagemCampanha = "";
                            result.Recibo = "";
                            // The campaign query copies the request's totals, items and payments
                            // with VerificaAtivacoes set; null lists become empty lists so the
                            // query always gets collections.
                            var consulta = new ConsultaCampanha
                            {
                                DocumentoFidelidade = operation.DocumentoFidelidade,
                                CodigoLoja = operation.CodigoLoja,
                                DataHora = operation.DataHora,
                                QtdeTotal = operation.QtdeTotal,
                                ValorBruto = operation.ValorBruto,
                                ValorDescontos = operation.ValorDescontos,
                                ValorAcrescimos = operation.ValorAcrescimos,
                                ValorLiquido = operation.ValorLiquido,
                                TransacaoAssociada = operation.TransacaoAssociada,
                                VerificaAtivacoes = true,
                                Itens = operation.Itens != null ? operation.Itens.Select(it => new ConsultaCampanhaItem
                                {
                                    CodigoProduto = it.CodigoProduto,
                                    CodigoVendedor = it.CodigoVendedor,
                                    Ncm = it.Ncm,
                                    Qtde = it.Qtde,
                                    PrecoUnitario = it.PrecoUnitario,
                                    Desconto = it.Desconto,
                                    ValorLiquido = it.ValorLiquido
                                }).ToList() : new List<ConsultaCampanhaItem>(),
                                Pagamentos = operation.Pagamentos != null ? operation.Pagamentos.Select(it => new ConsultaCampanhaPagamento
                                {
                                    Tipo = it.Tipo,
                                    BinCartao = it.BinCartao,
                                    Vencimento = it.Vencimento,
                                    Valor = it.Valor
                                }).ToList() : new List<ConsultaCampanhaPagamento>()
                            };

                            // Activated campaigns without a destination name add their points to
                            // ValorCreditoFidelidade. Those with one add a block to the message
                            // and their receipt text, with receipts separated by a blank line.
                            var consultaResult = QueryCampaign(consulta);
                            foreach (var campanha in consultaResult.CampanhasAtivadas)
                            {
                                if (string.IsNullOrWhiteSpace(campanha.NomeCampanhaDestino))
                                {
                                    operation.ValorCreditoFidelidade += campanha.PontosFidelidadeAdicionar;
                                }
                                else
                                {
                                    // A positive destination percentage is shown as a number with
                                    // two decimals, for example 10 as "10.00" or "10,00" depending
                                    // on the thread culture; otherwise the destination value is
                                    // shown as pt-BR currency.
                                    result.MensagemCampanha += "\tNome: {0}\r\n\t{1}: {2}\r\n".FormatWith(campanha.NomeCampanhaDestino, campanha.PercentualDescontoDestino > 0 ? "Percentual de desconto" : "Valor de desconto", campanha.PercentualDescontoDestino > 0 ? campanha.PercentualDescontoDestino.ToString("N2") : campanha.ValorDescontoDestino.ToString("C", new System.Globalization.CultureInfo("pt-BR")));
                                    result.Recibo += (!string.IsNullOrWhiteSpace(result.Recibo) ? "\r\n\r\n" : "") + campanha.Recibo;
                                }
                            }

                            // The header line is added only when at least one campaign with a
                            // destination was listed.
                            if (!string.IsNullOrWhiteSpace(result.MensagemCampanha))
                            {
                                result.MensagemCampanha = "As campanhas abaixo serão ativadas para a próxima compra.\r\n" + result.MensagemCampanha;
                            }
                        }

                        // In the per-sale credit model each sale earns exactly 1 point; otherwise
                        // points are ValorCreditoFidelidade cut to a whole number. A sale credits
                        // nothing below CreditMinimum, for example 57.90 with a minimum of 10
                        // credits 57 and 8.00 credits 0. A return always debits, and an exchange
                        // debits only when DebitOnReturn is set.
                        switch (operation.TipoVenda)
                        {
                            case (byte)SaleTypeEnum.Venda:
                                creditoFidelidade = (operation.ValorCreditoFidelidade >= customerProgram.CreditMinimum ? (int)(customerProgram.CreditModel == CreditModelEnum.Venda ? 1 : operation.ValorCreditoFidelidade) : 0);
                                break;

                            case (byte)SaleTypeEnum.Devolucao:
                                creditoFidelidade = (customerProgram.CreditModel == CreditModelEnum.Venda ? 1 : (int)operation.ValorCreditoFidelidade) * -1;
                                break;

                            case (byte)SaleTypeEnum.Troca:
                                creditoFidelidade = (customerProgram.DebitOnReturn ? (customerProgram.CreditModel == CreditModelEnum.Venda ? 1 : (int)operation.ValorCreditoFidelidade) : 0) * -1;
                                break;
                        }

                        // Credit is cleared when AllowCredit is false or null.
                        if (customerProgram.AllowCredit != true)
                        {
                            creditoFidelidade = 0;
                        }

                        if (customerProgram != null && creditoFidelidade != 0)
                        {
                            // Credit is removed only when a current campaign disables loyalty
                            // credit and this store and transaction number already have an
                            // activation of such a campaign.
                            var campaignWithoutCredit = dataModel.Campaign.FirstOrDefault(it => (it.StartDate ?? startDate) <= today && (it.EndDate ?? endDate) >= today && (it.DisableLoyaltyCredit ?? false));
                            if (campaignWithoutCredit != null)
                            {
                                var bonusWithoutCredit = dataModel.CampaignActivation.FirstOrDefault(it => it.StoreCode == operation.CodigoLoja && it.TransactionNumber == transactionNumber && (it.Campaign.DisableLoyaltyCredit ?? false));
                                if (bonusWithoutCredit != null)
                                {
                                    creditoFidelidade = 0m;
                                }
                            }
                        }

                        if (operation.PontosResgateFidelidade > 0)
                        {
                            if (string.IsNullOrWhiteSpace(operation.ProtocoloOffline))
                            {
                                return new ProcessaOperacaoResult { Resultado = false, Mensagem = "O protocolo para resgate não é válido.", Nsu = transactionNumber };
                            }

                            // The expected protocol is rebuilt from the date, the first two
                            // protocol characters, the document padded to 14 characters, the
                            // program id padded to 4 and the points as 6 digits, and only the
                            // first 8 hash characters are compared.
                            var md5Data = "Mobile" + currentDate.ToString("yyyyMMdd") + operation.ProtocoloOffline.Substring(0, 2) + documento.PadRight(14, '0') + customerProgram.Id.ToString().PadLeft(4, '0') + operation.PontosResgateFidelidade.ToString("000000");
                            using (var md5Hash = System.Security.Cryptography.MD5.Create())
                            {
                                var protocoloGerado = operation.ProtocoloOffline.Substring(0, 2) + operation.PontosResgateFidelidade.ToString("000000") + MD5Tools.GetHash(md5Hash, md5Data).Left(8).ToUpper();
                                if (operation.ProtocoloOffline != protocoloGerado)
                                {
                                    return new ProcessaOperacaoResult { Resultado = false, Mensagem = "O protocolo para resgate não é válido.", Nsu = transactionNumber };
                                }
                            }

                            //Verifica se o protocolo foi utilizado
                            var countProtocol = dataModel.ProgramTransaction.Count(it => !it.Pending && !it.Cancel && it.Confirmed && it.OfflineToken == operation.ProtocoloOffline);
                            if (countProtocol > 0)
                            {
                                return new ProcessaOperacaoResult { Resultado = false, Mensagem = "O protocolo para resgate já foi utilizado.", Nsu = transactionNumber };
                            }
                        }

                        // The consumer transaction stays pending and unconfirmed, and its valid
                        // and expiration dates are both the day after the store date. Returns and
                        // exchanges both map to TransactionTypeEnum.Devolucao, and any other
                        // unknown type maps to Venda.
                        var customerTransaction = new ProgramTransaction
                        {
                            TenantId = Program.TenantId,
                            LoyaltyProgramId = customerProgram.Id,
                            CustomerDocument = documento,
                            StoreCode = operation.CodigoLoja,
                            DateTime = currentDate,
                            ValidDate = currentDate.Date.AddDays(1),
                            ExpirationDate = currentDate.Date.AddDays(1),
                            TransactionType = operation.TipoVenda == (byte)SaleTypeEnum.Venda ? TransactionTypeEnum.Venda : operation.TipoVenda.InList((byte)SaleTypeEnum.Devolucao, (byte)SaleTypeEnum.Troca) ? TransactionTypeEnum.Devolucao : operation.TipoVenda == (byte)TransactionTypeEnum.ResgateEcommerce ? TransactionTypeEnum.ResgateEcommerce : TransactionTypeEnum.Venda,
                            TransactionNumber = transactionNumber,
                            DebitPoints = operation.PontosResgateFidelidade,
                            CreditPoints = creditoFidelidade,
                            RedeemedPoints = 0,
                            Confirmed = false,
                            Pending = true,
                            OfflineToken = operation.ProtocoloOffline
                        };

                        sale.ProgramTransaction.Add(customerTransaction);
                    }

                    // Only the first item with a non-blank salesman code is used, so a sale split
                    // among several salesmen credits just that one.
                    if (salesmanProgram != null && operation.Itens != null && operation.Itens.FirstOrDefault(it => (it.CodigoVendedor != null && it.CodigoVendedor.Trim() != "")) != null)
                    {
                        // Salesman and store points use the same minimum, model and truncation
                        // rules as a consumer sale, but always as a credit, even for returns. They
                        // read ValorCreditoFidelidade after any zeroing and campaign points above.
                        var salesmanTransaction = new ProgramTransaction
                        {
                            TenantId = Program.TenantId,
                            LoyaltyProgramId = salesmanProgram.Id,
                            CustomerDocument = documento,
                            StoreCode = operation.CodigoLoja,
                            SalesmanCode = operation.Itens.FirstOrDefault(it => (it.CodigoVendedor != null && it.CodigoVendedor.Trim() != "")).CodigoVendedor,
                            DateTime = currentDate,
                            ValidDate = currentDate.Date.AddDays(1),
                            ExpirationDate = currentDate.Date.AddDays(1),
                            TransactionType = operation.TipoVenda == (byte)SaleTypeEnum.Venda ? TransactionTypeEnum.Venda : operation.TipoVenda.InList((byte)SaleTypeEnum.Devolucao, (byte)SaleTypeEnum.Troca) ? TransactionTypeEnum.Devolucao : operation.TipoVenda == (byte)TransactionTypeEnum.ResgateEcommerce ? TransactionTypeEnum.ResgateEcommerce : TransactionTypeEnum.Venda,
                            TransactionNumber = transactionNumber,
                            DebitPoints = 0,
                            CreditPoints = (salesmanProgram.AllowCredit == true ? (operation.ValorCreditoFidelidade >= salesmanProgram.CreditMinimum ? (int)(salesmanProgram.CreditModel == CreditModelEnum.Venda ? 1 : operation.ValorCreditoFidelidade) : 0) : 0),
                            RedeemedPoints = 0,
                            Confirmed = false,
                            Pending = true
                        };

                        sale.ProgramTransaction.Add(salesmanTransaction);
                    }

                    // The store program needs no document or salesman; it gets a transaction
                    // whenever it exists.
                    if (storeProgram != null)
                    {
                        var storeTransaction = new ProgramTransaction
                        {
                            TenantId = Program.TenantId,
                            LoyaltyProgramId = storeProgram.Id,
                            CustomerDocument = documento,
                            StoreCode = operation.CodigoLoja,
                            DateTime = currentDate,
                            ValidDate = currentDate.Date.AddDays(1),
                            ExpirationDate = currentDate.Date.AddDays(1),
                            TransactionType = operation.TipoVenda == (byte)SaleTypeEnum.Venda ? TransactionTypeEnum.Venda : operation.TipoVenda.InList((byte)SaleTypeEnum.Devolucao, (byte)SaleTypeEnum.Troca) ? TransactionTypeEnum.Devolucao : operation.TipoVenda == (byte)TransactionTypeEnum.ResgateEcommerce ? TransactionTypeEnum.ResgateEcommerce : TransactionTypeEnum.Venda,
                            TransactionNumber = transactionNumber,
                            DebitPoints = 0,
                            CreditPoints = (storeProgram.AllowCredit == true ? (operation.ValorCreditoFidelidade >= storeProgram.CreditMinimum ? (int)(storeProgram.CreditModel == CreditModelEnum.Venda ? 1 : operation.ValorCreditoFidelidade) : 0) : 0),
                            RedeemedPoints = 0,
                            Confirmed = false,
                            Pending = true
                        };

                        sale.ProgramTransaction.Add(storeTransaction);
                    }

                    // One save writes the sale with all its children, so a failure here leaves
                    // none of them stored.
                    Program.SaveChanges(dataModel);

                    // The caller receives the transaction number as Nsu; points and value are
                    // reported as zero because the transactions are still pending.
                    result.Nsu = transactionNumber;
                    result.PontosCreditados = 0m;
                    result.ValorCreditado = 0m;
                }
                catch (Exception ex)
                {
                    // Program.CheckModel runs before anything else in the error path.
                    Program.CheckModel();

                    var operationJson = "";
                    // Serializing the request is guarded on its own so the error can still be
                    // logged if that fails.
                    try
                    {
                        operationJson = operation.AsJson();
                    }
                    catch { }

                    Program.LogInfo("Erro ao processar operação: " + ex.GetCompleteExceptionMessage() + "\r\n\r\n" + operationJson);

                    // The result is replaced completely, so any campaign message already built is
                    // dropped.
                    result = new ProcessaOperacaoResult { Resultado = false, Mensagem = "Erro ao processar operação offline." };
                }
            }

            return result;
        }

        /// <summary>
        /// Cancels an operation by its NSU. The caller's reply comes from the server, or is
        /// Resultado true straight away for an offline-only client or while Offline is set; the
        /// local cancellation and its record run afterwards on thread-pool threads.
        /// </summary>
        [HttpGet]
        public CancelaOperacaoResult CancelaOperacao(string codigoLoja, string nsu, string motivoCancelamento = null, string numeroVenda = null, DateTime? dataVenda = null)
        {
            var result = new CancelaOperacaoResult { Resultado = true, Mensagem = "" };

            try
            {
                // Tenta confirmar localmente
                System.Threading.ThreadPool.QueueUserWorkItem((c) =>
                {
                    // Each background loop tries up to 10 times, waiting 60 seconds between tries
                    // while Program.Downloading is set and 2.5 seconds otherwise, so ten failures
                    // outside a download take about 25 seconds. Only the tenth failure is logged.
                    for (int i = 0; i < 10; i++)
                    {
                        try
                        {
                            // The sale is marked confirmed and cancelled locally even when the
                            // server is never asked.
                            ConfirmLocal(codigoLoja, nsu, confirm: true, cancel: true, saleNumber: numeroVenda);
                            break;
                        }
                        catch (Exception ex)
                        {
                            System.Threading.Thread.Sleep((Program.Downloading ? 60000 : 2500));
                            if (i == 9)
                            {
                                Program.LogInfo("Exceção em ConfirmLocal (true, true): " + ex.GetCompleteExceptionMessage());
                            }
                        }
                    }
                });

                // An offline-only client stops after queuing the local cancellation and reports
                // success without storing a ConfirmTransaction row.
                if (Program.ClientInfo.OfflineClient)
                {
                    return result;
                }

                using (var dataModel = new GalritecDataModelContainer())
                {
                    // This one record is shared by two background loops: the first adds it to the
                    // database, and the second updates it by its Id after the server replies.
                    var confirmTransaction = new ConfirmTransaction { TenantId = Program.TenantId, StoreCode = codigoLoja, TransactionNumber = nsu, Confirm = false, Cancel = true, Retries = 0, SaleNumber = numeroVenda };
                    System.Threading.ThreadPool.QueueUserWorkItem((c) =>
                    {
                        for (int i = 0; i < 10; i++)
                        {
                            try
                            {
                                using (var dataModel2 = new GalritecDataModelContainer())
                                {
                                    dataModel2.ConfirmTransaction.Add(confirmTransaction);
                                    Program.SaveChanges(dataModel2);
                                    // Leaving the loop here disposes the context first, so the
                                    // save has finished before the loop ends.
                                    break;
                                }
                            }
                            catch (Exception ex)
                            {
                                System.Threading.Thread.Sleep((Program.Downloading ? 60000 : 2500));
                                if (i == 9)
                                {
                                    Program.LogInfo("Exceção CancelaOperacao (Add ConfirmTransaction): " + ex.GetCompleteExceptionMessage());
                                }
                            }
                        }

                    });

                    // While Offline is set no server call is made, so the stored row keeps Retries
                    // 0 and no DateTime.
                    if (!Program.Offline)
                    {
                        // The server call runs on the request thread and its result is returned to
                        // the caller; only the bookkeeping afterwards runs in the background.
                        result = Program.ServiceClient.CancelaOperacao(codigoLoja, nsu, motivoCancelamento, numeroVenda, dataVenda);
                        System.Threading.ThreadPool.QueueUserWorkItem((c) =>
                        {
                            for (int i = 0; i < 10; i++)
                            {
                                try
                                {
                                    // A successful server cancel stamps the record with the
                                    // current time; a failed one sets Retries to 1.
                                    if (result.Resultado)
                                        confirmTransaction.DateTime = DateTimeBrazil.Now;
                                    else
                                        confirmTransaction.Retries = 1;

                                    using (var dataModel2 = new GalritecDataModelContainer())
                                    {
                                        // The fresh context loads the row by Id and copies only
                                        // DateTime and Retries onto it before saving.
                                        var storedTransaction = dataModel2.ConfirmTransaction.FirstOrDefault(it => it.Id == confirmTransaction.Id);
                                        if (storedTransaction != null)
                                        {
                                            storedTransaction.DateTime = confirmTransaction.DateTime;
                                            storedTransaction.Retries = confirmTransaction.Retries;
                                            dataModel2.Entry(storedTransaction).State = EntityState.Modified;
                                            Program.SaveChanges(dataModel2);
                                            break;
                                        }

                                        // No row yet means the add work has not saved it: this tries again.
                                        throw new InvalidOperationException("Cancelamento " + nsu + " ainda não gravado.");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    System.Threading.Thread.Sleep((Program.Downloading ? 60000 : 2500));
                                    if (i == 9)
                                    {
                                        Program.LogInfo("Exceção em CancelaOperacao (Update ConfirmTransaction): " + ex.GetCompleteExceptionMessage());
                                    }
                                }
                            }
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception thrown on the request thread, including one from the server call,
                // gives Resultado false with "Serviço indisponível"; errors on the background
                // threads never reach this catch.
                Program.LogInfo("Exceção no método CancelaOperacao: " + ex.GetCompleteExceptionMessage());

                result.Resultado = false;
                result.Mensagem = "Serviço indisponível";
            }

            return result;
        }
    }
}
