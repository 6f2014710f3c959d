using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using Galritec.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Galritec.Client.Tests
{
    /// <summary>
    /// api/Fidelidade as the POS calls it: online against the cloud stand-in, offline on the local database.
    /// </summary>
    public class FidelidadeTests : IDisposable
    {
        /// <summary>
        /// Customer document shared with the campaign tests and seeded there in the customer
        /// grouping.
        /// </summary>
        public const string Documento = "52998224725";

        public FidelidadeTests()
        {
            TestHost.StartProgram();
        }

        public void Dispose()
        {
            Program.ClientInfo.OfflineClient = false;
            Program.SetClientOnline();
        }

        public static T Send<T>(string url, object body = null)
        {
            // A new client is made for each request and disposed once the answer is read.
            using (var api = TestHost.Api())
            {
                // A null body means a GET and any other body a JSON POST; the status code is not
                // checked, so error answers are also deserialized into T.
                var response = body == null ? api.GetAsync(url).Result : api.PostAsync(url, new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json")).Result;
                return JsonConvert.DeserializeObject<T>(response.Content.ReadAsStringAsync().Result);
            }
        }

        /// <summary>
        /// The operation number is "V" plus the sale type, for example "V1", and valor fills every
        /// amount and the single cash-type payment of Tipo 0.
        /// </summary>
        public static ProcessaOperacao Venda(byte tipoVenda = 1, string documento = Documento, decimal valor = 150.75m)
        {
            return new ProcessaOperacao
            {
                CodigoLoja = "0001", CodigoTerminal = "01", DocumentoFidelidade = documento, NumeroOperacao = "V" + tipoVenda, TipoVenda = tipoVenda,
                DataHora = DateTime.Now, QtdeTotal = 1, ValorBruto = valor, ValorLiquido = valor, ValorCreditoFidelidade = valor,
                Itens = new List<ProcessaOperacaoItem> { new ProcessaOperacaoItem { Item = "1", CodigoProduto = "CAM001", CodigoVendedor = "V01", Qtde = 1, PrecoUnitario = valor, ValorLiquido = valor } },
                Pagamentos = new List<ProcessaOperacaoPagamento> { new ProcessaOperacaoPagamento { NumeroPagamento = 1, Tipo = 0, Valor = valor, Vencimento = DateTime.Today } }
            };
        }

        /// <summary>
        /// The local rows that the master-data download leaves: the programs, and the date of that download.
        /// </summary>
        public static LoyaltyProgram AddProgram(TargetEnum target, CreditModelEnum creditModel = CreditModelEnum.Valor, decimal creditMinimum = 0m, bool allowCredit = true, bool debitOnReturn = true)
        {
            // The id is the target's enum value, so each target has one fixed id and can be added
            // only once per test.
            var program = new LoyaltyProgram { Id = (int)target, TenantId = Program.TenantId, Name = target.ToString(), Target = target, CreditModel = creditModel, CreditMinimum = creditMinimum, AllowCredit = allowCredit, DebitOnReturn = debitOnReturn, CreationDate = DateTime.Today };
            Program.GalritecDbContext.LoyaltyProgram.Add(program);
            Program.SaveChanges(Program.GalritecDbContext);
            // An offline sale made before any program and download time is answered with Nsu
            // "COFFLINE", as the first offline test shows.
            Program.ClientInfo.LastDownloadTime = DateTime.Now;
            return program;
        }

        private static List<ProgramTransaction> Transactions(string nsu)
        {
            // Rows are ordered by program id so tests can index them per program, and
            // Include("Sale") loads the related sale for the sale assertions.
            using (var db = new GalritecDataModelContainer())
                return db.ProgramTransaction.Include("Sale").Where(it => it.TransactionNumber == nsu).OrderBy(it => it.LoyaltyProgramId).ToList();
        }

        /// <summary>
        /// The operation as the cloud stand-in stored it.
        /// </summary>
        public static JToken CloudOperation(string nsu)
        {
            using (var client = new System.Net.WebClient())
                return JObject.Parse(client.DownloadString(new Uri(TestHost.CloudUrl, "_admin/state")))["operations"]?["0001|" + nsu];
        }

        /// <summary>
        /// A sale registered offline, so that it has local rows, with the program back online.
        /// </summary>
        private static string OfflineSale()
        {
            // The cloud is started first so the program can reach it once it is back online, and
            // the program is added before going offline so the sale gets local rows.
            TestHost.StartCloud();
            AddProgram(TargetEnum.Consumidor);
            Program.SetClientOffline();
            var nsu = Send<ProcessaOperacaoResult>("api/Fidelidade/ProcessaOperacao", Venda()).Nsu;
            Program.SetClientOnline();
            return nsu;
        }

        private static void WaitFor(Func<bool> condition)
        {
            // Up to 120 tries 500 ms apart, about a minute; the assertion checks the condition
            // once more, so a timeout fails the test.
            for (var i = 0; i < 120 && !condition(); i++) Thread.Sleep(500);
            Assert.True(condition());
        }

        [Fact]
        public void OfflineSaleIsKeptLocallyWithItsPointsAndARedemptionIsRefused()
        {
            Program.SetClientOffline();
            // No program or download time exists yet, so this sale gets the "COFFLINE" answer
            // asserted below.
            var neverSynced = Send<ProcessaOperacaoResult>("api/Fidelidade/ProcessaOperacao", Venda());
            AddProgram(TargetEnum.Consumidor);
            AddProgram(TargetEnum.Vendedor, CreditModelEnum.Venda);

            var result = Send<ProcessaOperacaoResult>("api/Fidelidade/ProcessaOperacao", Venda());

            Assert.Equal("COFFLINE", neverSynced.Nsu);
            Assert.True(result.Resultado);
            var transactions = Transactions(result.Nsu);
            // The Valor program is expected to credit 150 for 150.75, and the Vendedor program
            // with the Venda model 1 per sale.
            Assert.Equal(new[] { 150m, 1m }, transactions.Select(it => it.CreditPoints));
            Assert.Equal("V01", transactions[1].SalesmanCode);
            // Offline rows stay pending and unconfirmed until ConfirmaOperacao is called.
            Assert.True(transactions.All(it => it.Pending && !it.Confirmed && it.Sale.SaleNumber == "V1" && it.Sale.CustomerDocument == Documento));

            var redemption = Venda();
            // Offline, the same sale with any redemption points is refused with the message
            // asserted below.
            redemption.PontosResgateFidelidade = 10m;
            result = Send<ProcessaOperacaoResult>("api/Fidelidade/ProcessaOperacao", redemption);

            Assert.False(result.Resultado);
            Assert.Equal("O sistema de fidelidade está offline. Não será possível efetuar resgates.", result.Mensagem);
        }

        [Fact]
        public void BlankTerminalKeepsTheStoredOneAndAnOfflineSaleThatIsNotStoredIsAFailure()
        {
            Program.ClientInfo.OfflineClient = true;
            Program.ClientInfo.LastDownloadTime = DateTime.Now;
            var venda = Venda();
            // The sale uses store 0002, a blank terminal and item "A1"; the stored store code is
            // expected to change, the terminal to stay "01", and the sale to fail with no Nsu.
            venda.CodigoLoja = "0002";
            venda.CodigoTerminal = "";
            venda.Itens[0].Item = "A1";

            var result = Send<ProcessaOperacaoResult>("api/Fidelidade/ProcessaOperacao", venda);

            Assert.Equal("0002", Program.ClientInfo.StoreCode);
            Assert.Equal("01", Program.ClientInfo.TerminalCode);
            // AsNoTracking on a new context checks the saved ClientInfo row, not the in-memory
            // Program.ClientInfo.
            using (var db = new GalritecDataModelContainer())
                Assert.Equal("01", db.ClientInfo.AsNoTracking().Single().TerminalCode);
            Assert.False(result.Resultado);
            Assert.True(string.IsNullOrEmpty(result.Nsu));
        }

        [Fact]
        public void OnlineSaleIsRegisteredInTheCloudAndNotLocally()
        {
            TestHost.StartCloud();

            var result = Send<ProcessaOperacaoResult>("api/Fidelidade/ProcessaOperacao", Venda());

            Assert.True(result.Resultado);
            Assert.Equal(1m, result.PontosCreditados);
            Assert.Equal(Documento, (string)CloudOperation(result.Nsu)["document"]);
            Assert.Empty(Transactions(result.Nsu));
        }

        [Fact]
        public void ConfirmationMarksTheLocalRowsAndSendsTheQueuedRowAndAnInvalidNsuIsAnswered()
        {
            var nsu = OfflineSale();

            // The COFFLINE nsu is answered with an explanatory message rather than a confirmation.
            var invalid = Send<ConfirmaOperacaoResult>("api/Fidelidade/ConfirmaOperacao?codigoLoja=0001&nsu=COFFLINE&confirma=true");
            // The confirmation's saleNumber NF-1 is expected to become SaleNumber, with the
            // earlier V1 moving to PreSaleNumber.
            Send<ConfirmaOperacaoResult>("api/Fidelidade/ConfirmaOperacao?codigoLoja=0001&confirma=true&saleNumber=NF-1&nsu=" + nsu);

            Assert.Equal("Confirmação da operação não será realizada pois o NSU (COFFLINE) está incorreto e a venda não foi salva, pois esse client nunca foi sincronizado.", invalid.Message);
            // Local rows are updated in the background, so the test polls instead of asserting at
            // once.
            WaitFor(() => Transactions(nsu).All(it => it.Confirmed && !it.Pending && it.Sale.SaleNumber == "NF-1" && it.Sale.PreSaleNumber == "V1"));
            // The row is queued; whether it is marked sent here depends on which of the controller's two pool threads runs
            // first (otherwise ConfirmTransactionThread sends it later).
            using (var db = new GalritecDataModelContainer())
                WaitFor(() => db.ConfirmTransaction.AsNoTracking().Any(it => it.TransactionNumber == nsu && it.Confirm));
            Assert.Equal("confirmada", (string)CloudOperation(nsu)["status"]);
        }

        [Fact]
        public void CancelMarksTheLocalRowsAndTheCloudOperation()
        {
            var nsu = OfflineSale();

            // Cancelling needs only the store, a reason and the nsu, sent as a GET.
            var result = Send<CancelaOperacaoResult>("api/Fidelidade/CancelaOperacao?codigoLoja=0001&motivoCancelamento=desistencia&nsu=" + nsu);

            Assert.True(result.Resultado);
            Assert.Equal("cancelada", (string)CloudOperation(nsu)["status"]);
            // Cancelled rows are also expected to be marked confirmed, and the sale itself
            // cancelled.
            WaitFor(() => Transactions(nsu).All(it => it.Cancel && it.Confirmed && it.Sale.Cancel));
            using (var db = new GalritecDataModelContainer())
                WaitFor(() => db.ConfirmTransaction.AsNoTracking().Any(it => it.TransactionNumber == nsu && it.Cancel));
        }

        [Fact]
        public void ModifySaleChangesTheCloudSaleAndIsRefusedOffline()
        {
            TestHost.StartCloud();
            var nsu = Send<ProcessaOperacaoResult>("api/Fidelidade/ProcessaOperacao", Venda()).Nsu;

            // The first call changes the cloud operation's sale number; the nsu prefixed with X
            // and the offline call are both expected to fail.
            var result = Send<GalritecApiResult>("api/Fidelidade/ModifySale", new ModifySaleRequest { StoreCode = "0001", TransactionNumber = nsu, SaleNumber = "NF-2" });
            var unknown = Send<GalritecApiResult>("api/Fidelidade/ModifySale", new ModifySaleRequest { StoreCode = "0001", TransactionNumber = "X" + nsu });
            Program.SetClientOffline();
            var offline = Send<GalritecApiResult>("api/Fidelidade/ModifySale", new ModifySaleRequest { StoreCode = "0001", TransactionNumber = nsu });

            Assert.True(result.Result);
            Assert.Equal("NF-2", (string)CloudOperation(nsu)["saleNumber"]);
            Assert.False(unknown.Result);
            Assert.False(offline.Result);
        }

        [Fact]
        public void CustomerLookUpAndChangeBalanceConfirmationReachTheCloudAndItsWebService()
        {
            TestHost.StartCloud();
            var nsu = Send<ProcessaOperacaoResult>("api/Fidelidade/ProcessaOperacao", Venda()).Nsu;
            var troca = new ConfirmaTrocaRequest();
            troca.dados.Url = new Uri(TestHost.CloudUrl, "ws/fidelidade/ConfirmaSaldoTroca").ToString();
            troca.dados.cpf_cliente = Documento;
            troca.dados.identificador = nsu;
            troca.dados.valor_compra = 20m;

            var customer = Send<ConsultaClienteResult>("api/Fidelidade/ConsultaCliente?codigoLoja=0001&documentoFidelidade=" + Documento);
            var unknown = Send<ConsultaClienteResult>("api/Fidelidade/ConsultaCliente?codigoLoja=0001&documentoFidelidade=11111111111");
            var confirmed = Send<ConfirmaTrocaResult>("api/Fidelidade/ConfirmarSaldoTroca", troca);
            troca.dados.identificador = "X" + nsu;
            var refused = Send<ConfirmaTrocaResult>("api/Fidelidade/ConfirmarSaldoTroca", troca);

            Assert.Equal(1, customer.Id);
            // An unknown document is answered with Id 0 rather than an error.
            Assert.Equal(0, unknown.Id);
            Assert.Equal("0", confirmed.resultado);
            Assert.Equal(20m, (decimal)CloudOperation(nsu)["changeBalance"]["value"]);
            // Resultado "0" means success; the refused answer has another code and a message that
            // names the unknown identifier.
            Assert.NotEqual("0", refused.resultado);
            Assert.Contains("X" + nsu, refused.mensagem);
        }

        [Fact]
        public void LocalTokenRouteAnswersTheCloudTokenOfTheProgram()
        {
            TestHost.StartCloud();

            TokenResult token;
            using (var api = TestHost.Api())
                token = JsonConvert.DeserializeObject<TokenResult>(api.PostAsync("Token", new StringContent("grant_type=password&username=pdv&password=pdv")).Result.Content.ReadAsStringAsync().Result);

            Assert.False(string.IsNullOrEmpty(token.access_token));
            Assert.Equal(Program.ServiceClient.GetTokenResult().access_token, token.access_token);
        }

        [Fact]
        public void OfflineSaleEarnsThePointsOfTheProgramOfItsOwnTenant()
        {
            // Program 10 belongs to another tenant and uses the Venda model; the sale is expected
            // to earn the own-tenant Valor program's 150 points instead of 1.
            Program.GalritecDbContext.LoyaltyProgram.Add(new LoyaltyProgram { Id = 10, TenantId = Program.TenantId + 1, Name = "Outra marca", Target = TargetEnum.Consumidor, CreditModel = CreditModelEnum.Venda, AllowCredit = true, CreationDate = DateTime.Today });
            Program.SaveChanges(Program.GalritecDbContext);
            var program = AddProgram(TargetEnum.Consumidor);
            Program.ClientInfo.OfflineClient = true;

            var result = Send<ProcessaOperacaoResult>("api/Fidelidade/ProcessaOperacao", Venda());

            var transaction = Transactions(result.Nsu).Single();
            Assert.Equal(program.Id, transaction.LoyaltyProgramId);
            Assert.Equal(150m, transaction.CreditPoints);
        }

        /// <summary>
        /// Rows expect: 150 for the base case; 0 with a 200 minimum above 150.75; 1 per sale with
        /// the Venda model; 0 without credit; 0 with no document; 0 for category "outlet " against
        /// the OUTLET exception; -150 for a return even with the 200 minimum and no debit on
        /// return; -150 for an exchange with debit on return and 0 without.
        /// </summary>
        [Theory]
        [InlineData(SaleTypeEnum.Venda, CreditModelEnum.Valor, 0, true, true, Documento, null, 150)]
        [InlineData(SaleTypeEnum.Venda, CreditModelEnum.Valor, 200, true, true, Documento, null, 0)]
        [InlineData(SaleTypeEnum.Venda, CreditModelEnum.Venda, 0, true, true, Documento, null, 1)]
        [InlineData(SaleTypeEnum.Venda, CreditModelEnum.Valor, 0, false, true, Documento, null, 0)]
        [InlineData(SaleTypeEnum.Venda, CreditModelEnum.Valor, 0, true, true, "", null, 0)]
        [InlineData(SaleTypeEnum.Venda, CreditModelEnum.Valor, 0, true, true, Documento, "outlet ", 0)]
        [InlineData(SaleTypeEnum.Devolucao, CreditModelEnum.Valor, 200, true, false, Documento, null, -150)]
        [InlineData(SaleTypeEnum.Troca, CreditModelEnum.Valor, 0, true, true, Documento, null, -150)]
        [InlineData(SaleTypeEnum.Troca, CreditModelEnum.Valor, 0, true, false, Documento, null, 0)]
        public void OfflineCustomerPointsFollowTheProgramRules(SaleTypeEnum tipoVenda, CreditModelEnum creditModel, int creditMinimum, bool allowCredit, bool debitOnReturn, string documento, string categoria, int points)
        {
            var program = AddProgram(TargetEnum.Consumidor, creditModel, creditMinimum, allowCredit, debitOnReturn);
            // Every row gets the OUTLET exception, but only the row with a sale category is
            // expected to hit it.
            Program.GalritecDbContext.LoyaltySaleCategoryException.Add(new LoyaltySaleCategoryException { Id = 1, LoyaltyProgramId = program.Id, SaleCategoryCode = "OUTLET", ExcludeLoyalty = true });
            Program.SaveChanges(Program.GalritecDbContext);
            Program.ClientInfo.OfflineClient = true;
            var venda = Venda((byte)tipoVenda, documento);
            venda.CategoriaVenda = categoria;

            var result = Send<ProcessaOperacaoResult>("api/Fidelidade/ProcessaOperacao", venda);

            var transaction = Transactions(result.Nsu).Single();
            Assert.Equal(points, transaction.CreditPoints);
            // Venda maps to transaction type Venda, while both Devolucao and Troca map to
            // Devolucao.
            Assert.Equal(tipoVenda == SaleTypeEnum.Venda ? TransactionTypeEnum.Venda : TransactionTypeEnum.Devolucao, transaction.TransactionType);
        }
    }
}
