/*
 * Checks the local campaign engine by posting baskets to the campaign query endpoint with the
 * client forced offline against a seeded local database. The constructor starts the program, seeds
 * two products in different categories and a customer grouping that holds the shared test
 * document, then switches offline; Dispose switches back. AddCampaign saves a campaign that any
 * basket meets, after applying each test's rules to it. Cesta builds a 300 basket of two items and
 * Consulta posts it. The tests compare online and offline answers, give every rule kind a passing
 * and a failing variant, and check how benefits and exclusivity split the activated campaigns into
 * separate lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galritec.Model;
using Xunit;

namespace Galritec.Client.Tests
{
    /// <summary>
    /// api/Fidelidade/ConsultaCampanha offline: the local campaign engine over the downloaded campaign tables.
    /// </summary>
    public class FidelidadeCampaignTests : IDisposable
    {
        public FidelidadeCampaignTests()
        {
            // The program must be started before Program.GalritecDbContext is used to add the seed
            // rows below.
            TestHost.StartProgram();
            var db = Program.GalritecDbContext;
            // CAM001 is in categories 1/1 and TEN001 in 2/3, so a cart rule on categories 1/1 is
            // met by the CAM001 line alone.
            db.Product.Add(new Product { Id = 1, TenantId = Program.TenantId, Code = "CAM001", Category1Id = 1, Category2Id = 1 });
            db.Product.Add(new Product { Id = 4, TenantId = Program.TenantId, Code = "TEN001", Category1Id = 2, Category2Id = 3 });
            // Grouping 1 lists the test customer's document as a Cpf item; the passing "cliente"
            // rule refers to GroupingId 1.
            db.CampaignGrouping.Add(new CampaignGrouping { Id = 1, Description = "Clientes VIP", GroupType = GroupTypeEnum.Cpf, CampaignGroupingItem = { new CampaignGroupingItem { Id = 1, ItemCode = FidelidadeTests.Documento } } });
            Program.SaveChanges(db);
            // Every test in this class starts offline; the first test goes back online itself for
            // its cloud queries.
            Program.ClientInfo.OfflineClient = true;
        }

        public void Dispose()
        {
            // Program is static and shared between tests, so both the flag and the online state
            // are reset for whatever runs next.
            Program.ClientInfo.OfflineClient = false;
            Program.SetClientOnline();
        }

        /// <summary>
        /// A campaign in force, with a 10% discount on its cart items, that any basket meets until rules are added.
        /// </summary>
        public static Campaign AddCampaign(Action<Campaign> rules, int id = 1)
        {
            // Start and end dates lie one day either side of today, so the campaign is in force
            // whenever the test runs. All three rule operators are E, and PriorityOrder is the id
            // cast to byte.
            var campaign = new Campaign { Id = id, TenantId = Program.TenantId, Name = "Campanha " + id, ReceiptText = "Recibo " + id, CampaignType = CampaignTypeEnum.Produto, CreationDate = DateTime.Today, StartDate = DateTime.Today.AddDays(-1), EndDate = DateTime.Today.AddDays(1), PriorityOrder = (byte)id, CustomerRuleOperator = RuleOperatorEnum.E, ShoppingCartRuleOperator = RuleOperatorEnum.E, PaymentRuleOperator = RuleOperatorEnum.E, BenefitOnShoppingCartOnly = true };
            // Ten percent of the 100 CAM001 line gives the discount of 10 that the offline
            // assertions expect.
            campaign.CampaignBenefitDiscount.Add(new CampaignBenefitDiscount { Id = id, DiscountPercent = 10m });
            // The rules run before the campaign is added, so they may change any field or even
            // replace a collection, as the black-list rules do.
            rules(campaign);
            Program.GalritecDbContext.Campaign.Add(campaign);
            Program.SaveChanges(Program.GalritecDbContext);
            return campaign;
        }

        /// <summary>
        /// Store 0001 with two units: CAM001 at 100 plus TEN001 at 200 make 300, all paid in cash
        /// due today.
        /// </summary>
        public static ConsultaCampanha Cesta(string documento = FidelidadeTests.Documento)
        {
            return new ConsultaCampanha
            {
                CodigoLoja = "0001", DocumentoFidelidade = documento, DataHora = DateTime.Now, QtdeTotal = 2, ValorBruto = 300m, ValorLiquido = 300m,
                Itens = new List<ConsultaCampanhaItem>
                {
                    new ConsultaCampanhaItem { CodigoProduto = "CAM001", Ncm = "6105.10.00", Qtde = 1, PrecoUnitario = 100m, ValorLiquido = 100m },
                    new ConsultaCampanhaItem { CodigoProduto = "TEN001", Ncm = "6404.11.00", Qtde = 1, PrecoUnitario = 200m, ValorLiquido = 200m }
                },
                Pagamentos = new List<ConsultaCampanhaPagamento> { new ConsultaCampanhaPagamento { Tipo = (byte)PaymentTypeEnum.Dinheiro, Valor = 300m, Vencimento = DateTime.Today } }
            };
        }

        private static ConsultaCampanhaResult Consulta(ConsultaCampanha cesta = null)
        {
            // A null basket falls back to a fresh Cesta(), and because the body is never null,
            // Send always posts it as JSON.
            return FidelidadeTests.Send<ConsultaCampanhaResult>("api/Fidelidade/ConsultaCampanha", cesta ?? Cesta());
        }

        [Fact]
        public void BasketIsEvaluatedOnlineByTheCloudAndOfflineByTheLocalCampaigns()
        {
            TestHost.StartCloud();
            Program.ClientInfo.OfflineClient = false;
            var semCampanha = Cesta();
            // Removing CAM001 leaves TEN001 alone, and the chained assignment sets both that
            // item's and the basket's net value to 150.
            semCampanha.Itens.RemoveAt(0);
            semCampanha.Itens[0].ValorLiquido = semCampanha.ValorLiquido = 150m;

            var online = Consulta();
            var onlineSem = Consulta(semCampanha);
            // Only the CAM001 line meets categories 1/1, so the basket without it is expected to
            // activate nothing offline.
            AddCampaign(it => it.CampaignRuleShoppingCart.Add(new CampaignRuleShoppingCart { Id = 1, Category1Id = 1, Category2Id = 1, Quantity = 1 }));
            // Offline is switched on only after both online queries, so the last two queries go to
            // the local engine.
            Program.SetClientOffline();
            var offline = Consulta();
            var offlineSem = Consulta(semCampanha);

            Assert.Equal(new[] { "Camisas 10 por cento", "Calcados 20 reais" }, online.CampanhasAtivadas.Select(it => it.NomeCampanha));
            Assert.Equal(new[] { 10m, 20m }, online.CampanhasAtivadas.Select(it => it.ValorDesconto));
            Assert.Empty(onlineSem.CampanhasAtivadas);
            var ativada = offline.CampanhasAtivadas.Single();
            // The offline activation reports the local campaign's name, 10 percent of the 100
            // line, and its receipt text.
            Assert.Equal(new object[] { "Campanha 1", 10m, "Recibo 1" }, new object[] { ativada.NomeCampanha, ativada.ValorDesconto, ativada.Recibo });
            // A basket that activates nothing is still answered with Result true.
            Assert.True(offlineSem.Result);
            Assert.Empty(offlineSem.CampanhasAtivadas);
        }

        /// <summary>
        /// Each key maps to two rule sets: index 0 is expected to activate the campaign and index 1
        /// is expected not to.
        /// </summary>
        public static IEnumerable<object[]> Rules()
        {
            // The time is read once, so both weekday variants use the same instant; the failing
            // variant uses tomorrow's weekday, and both windows span 0 to 2359.
            var now = DateTime.Now;
            var time = now.Hour * 100 + now.Minute;
            // Failing variants: store 0002 against basket store 0001; CPF Diferente from the
            // customer's own document; the customer's document on the black list; the default
            // operator E, where the NCM 9999 line cannot be met; TEN001 excluded while it is the
            // only item with that NCM; cash excluded although the basket is paid in cash; the 300
            // minimum counted with a rule that names only the 200 TEN001 line; a promo code the
            // basket never sends; and an activation limit of 1 that one prior activation reaches.
            var rules = new Dictionary<string, Action<Campaign>[]>
            {
                ["loja"] = new Action<Campaign>[] { it => it.CampaignRuleStore.Add(new CampaignRuleStore { Id = 1, StoreCode = "0001" }), it => it.CampaignRuleStore.Add(new CampaignRuleStore { Id = 1, StoreCode = "0002" }) },
                ["horario"] = new Action<Campaign>[] { it => it.CampaignRuleTime.Add(new CampaignRuleTime { Id = 1, WeekDay = (byte)now.DayOfWeek, StartTime = 0, EndTime = 2359 }), it => it.CampaignRuleTime.Add(new CampaignRuleTime { Id = 1, WeekDay = (byte)now.AddDays(1).DayOfWeek, StartTime = 0, EndTime = 2359 }) },
                ["cliente"] = new Action<Campaign>[] { it => it.CampaignRuleCustomer.Add(new CampaignRuleCustomer { Id = 1, GroupingId = 1 }), it => it.CampaignRuleCustomer.Add(new CampaignRuleCustomer { Id = 1, InformationType = CustomerInformationTypeEnum.CPF, ComparisonRuleOperator = ComparisonRuleOperatorEnum.Diferente, InformationValue = FidelidadeTests.Documento }) },
                ["lista negra"] = new Action<Campaign>[] { it => it.CampaignBlackList = new List<CampaignBlackList> { new CampaignBlackList { Id = 1, BlackListType = BlackListTypeEnum.Customer, Document = "11144477735" } }, it => it.CampaignBlackList = new List<CampaignBlackList> { new CampaignBlackList { Id = 1, BlackListType = BlackListTypeEnum.Customer, Document = FidelidadeTests.Documento } } },
                ["carrinho ou"] = new Action<Campaign>[] { it => { it.ShoppingCartRuleOperator = RuleOperatorEnum.OU; it.CampaignRuleShoppingCart.Add(new CampaignRuleShoppingCart { Id = 1, ProductCode = "CAM001", Quantity = 1 }); it.CampaignRuleShoppingCart.Add(new CampaignRuleShoppingCart { Id = 2, NcmCode = "9999", Quantity = 1 }); }, it => { it.CampaignRuleShoppingCart.Add(new CampaignRuleShoppingCart { Id = 1, ProductCode = "CAM001", Quantity = 1 }); it.CampaignRuleShoppingCart.Add(new CampaignRuleShoppingCart { Id = 2, NcmCode = "9999", Quantity = 1 }); } },
                ["carrinho exclude"] = new Action<Campaign>[] { it => it.CampaignRuleShoppingCart.Add(new CampaignRuleShoppingCart { Id = 1, NcmCode = "6404.11.00", Quantity = 1 }), it => { it.CampaignRuleShoppingCart.Add(new CampaignRuleShoppingCart { Id = 1, NcmCode = "6404.11.00", Quantity = 1 }); it.CampaignRuleShoppingCart.Add(new CampaignRuleShoppingCart { Id = 2, ProductCode = "TEN001", Exclude = true }); } },
                ["pagamento"] = new Action<Campaign>[] { it => it.CampaignRulePayment.Add(new CampaignRulePayment { Id = 1, PaymentType = PaymentTypeEnum.Dinheiro, MinimumPercent = 100m }), it => it.CampaignRulePayment.Add(new CampaignRulePayment { Id = 1, PaymentType = PaymentTypeEnum.Dinheiro, Exclude = true }) },
                ["minimo"] = new Action<Campaign>[] { it => { it.MinimumQty = 2; it.MinimumValue = 300m; }, it => { it.MinimumValueUseRule = true; it.MinimumValue = 300m; it.CampaignRuleShoppingCart.Add(new CampaignRuleShoppingCart { Id = 1, ProductCode = "TEN001", Quantity = 1 }); } },
                ["promocode"] = new Action<Campaign>[] { it => { }, it => it.CampaignRulePromoCode.Add(new CampaignRulePromoCode { Id = 1, Promocode = "PROMO10" }) },
                ["ativacoes"] = new Action<Campaign>[] { it => it.CustomerActivationQty = 2, it => it.CustomerActivationQty = 1 },
            };
            // For example, "loja" yields the rows ["loja", true, Value[0]] and ["loja", false,
            // Value[1]], so the ten keys make twenty cases.
            return rules.SelectMany(rule => new[] { new object[] { rule.Key, true, rule.Value[0] }, new object[] { rule.Key, false, rule.Value[1] } });
        }

        [Theory]
        [MemberData(nameof(Rules))]
        public void EachRuleKindDecidesWhetherTheCampaignIsActivated(string rule, bool activated, Action<Campaign> rules)
        {
            AddCampaign(rules);
            // Only the "ativacoes" cases get an activation. It is added after AddCampaign, so
            // campaign 1 exists; one activation stays under the limit of 2 and reaches the limit
            // of 1.
            if (rule == "ativacoes")
            {
                AddActivation(1, FidelidadeTests.Documento);
            }

            var cesta = Cesta();
            // Set on every case, though only the "ativacoes" cases have stored activations to
            // count.
            cesta.VerificaAtivacoes = true;

            Assert.Equal(activated, Consulta(cesta).CampanhasAtivadas.Any());
        }

        private static void AddActivation(int campaignId, string documento)
        {
            var db = Program.GalritecDbContext;
            // The activation hangs off a transaction that needs loyalty program 1, added in the
            // same save; the fixed ids and number "T1" allow only one call per test.
            var transaction = new ProgramTransaction { TenantId = Program.TenantId, LoyaltyProgramId = 1, TransactionNumber = "T1", CustomerDocument = documento, DateTime = DateTime.Now, ValidDate = DateTime.Today, ExpirationDate = DateTime.Today };
            transaction.CampaignActivation.Add(new CampaignActivation { CampaignId = campaignId, CustomerDocument = documento, StoreCode = "0001", TransactionNumber = "T1", Confirmed = true });
            db.LoyaltyProgram.Add(new LoyaltyProgram { Id = 1, TenantId = Program.TenantId, Name = "Cliente", Target = TargetEnum.Consumidor, CreationDate = DateTime.Today });
            db.ProgramTransaction.Add(transaction);
            Program.SaveChanges(db);
        }

        [Fact]
        public void BenefitsGoToTheListsTheirCallersReadAndAnExclusiveCampaignLeavesTheOthersInConflict()
        {
            // Expected loyalty points are 35 for the 300 basket: 5 additional points plus 300 ×
            // 0.1.
            var first = AddCampaign(it => it.CampaignBenefitLoyalty.Add(new CampaignBenefitLoyalty { Id = 1, AdditionalPoints = 5m, AdditionalMultiplier = 0.1m }));
            // Campaign 2 names campaign 1 as its destination, so its entry is expected to carry
            // campaign 1's name and 10 percent.
            AddCampaign(it => it.DestinationCampaignId = 1, 2);
            // Campaign 3 gives a promotional product and is expected in CampanhasBrindeAdicionar
            // rather than in CampanhasAtivadas.
            AddCampaign(it => it.CampaignBenefitProduct.Add(new CampaignBenefitProduct { Id = 1, ProductCode = "BRINDE", Quantity = 1, PromotionalItem = true }), 3);

            var result = Consulta();
            // first is the entity still tracked by the program's context, so this save updates the
            // stored campaign before the second query.
            first.Exclusive = true;
            Program.SaveChanges(Program.GalritecDbContext);
            var exclusive = Consulta();

            Assert.Equal(new[] { 1, 2 }, result.CampanhasAtivadas.Select(it => it.CodigoCampanha));
            Assert.Equal(35m, result.CampanhasAtivadas[0].PontosFidelidadeAdicionar);
            Assert.Equal("Campanha 1", result.CampanhasAtivadas[1].NomeCampanhaDestino);
            Assert.Equal(10m, result.CampanhasAtivadas[1].PercentualDescontoDestino);
            Assert.Equal(3, result.CampanhasBrindeAdicionar.Single().CodigoCampanha);
            Assert.Equal(1, exclusive.CampanhasAtivadas.Single().CodigoCampanha);
            // With campaign 1 exclusive, both the destination campaign and the gift campaign are
            // expected in the conflict list.
            Assert.Equal(new[] { 2, 3 }, exclusive.CampanhasConflito.Select(it => it.CodigoCampanha));
        }

        [Fact]
        public void OfflineSaleAddsTheCampaignPointsAndAnnouncesTheDestinationCampaign()
        {
            // The default Valor model is expected to credit 150 for the 150.75 sale; the
            // campaign's 10 additional points make the 160 checked below.
            FidelidadeTests.AddProgram(TargetEnum.Consumidor);
            AddCampaign(it => it.CampaignBenefitLoyalty.Add(new CampaignBenefitLoyalty { Id = 1, AdditionalPoints = 10m }));
            AddCampaign(it => it.DestinationCampaignId = 1, 2);

            var result = FidelidadeTests.Send<ProcessaOperacaoResult>("api/Fidelidade/ProcessaOperacao", FidelidadeTests.Venda());

            // A fresh context reads what was saved instead of the entities tracked by the
            // program's own context.
            using (var db = new GalritecDataModelContainer())
                Assert.Equal(160m, db.ProgramTransaction.Single(it => it.TransactionNumber == result.Nsu).CreditPoints);
            // StartsWith is used because the message continues after the destination campaign's 10
            // percent.
            Assert.StartsWith("As campanhas abaixo serão ativadas para a próxima compra.\r\n\tNome: Campanha 1\r\n\tPercentual de desconto: 10", result.MensagemCampanha);
            Assert.Equal("Recibo 2", result.Recibo);
        }
    }
}
