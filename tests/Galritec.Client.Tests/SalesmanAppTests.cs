/*
 * Runs the salesman app and customer balance endpoints through the local API, with the cloud and
 * the program started in the constructor for each test. The `Get` and `Post` helpers block on the
 * async calls and read the reply body into the expected type with Json.NET. Tests mostly check how
 * results relate to each other, for example a total against the sum of its parts, rather than
 * fixed numbers. `Dispose` puts the program back online, because `Program` state outlives the test
 * instance and the offline theory switches it off.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using Galritec.Callback.SalesmanApp;
using Galritec.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Galritec.Client.Tests
{
    /// <summary>
    /// Salesman app (jobs 27 and 28) and the customer balance of Sale/GetBalanceCustomer, through the local API and the cloud
    /// stand-in's salesmanApp seed: the signed-in user is the manager Ana over Bruno (today 329.70 of a 400 goal) and Carla
    /// (no goals). Operations ended add to Ana's sales, so her figures are checked by their relations.
    /// </summary>
    public class SalesmanAppTests : IDisposable
    {
        /// <summary>
        /// Made by `TestHost.Api()` for this test instance and disposed in `Dispose`.
        /// </summary>
        private readonly HttpClient _Api;

        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test method.
        /// </summary>
        public SalesmanAppTests()
        {
            TestHost.StartCloud();
            TestHost.StartProgram();
            _Api = TestHost.Api();
        }

        public void Dispose()
        {
            _Api.Dispose();
            // Without this, a test after `OfflineEveryActionAnswersItsError` would start with the
            // client still offline.
            Program.SetClientOnline();
        }

        private T Get<T>(string url)
        {
            // The status code is not checked: any reply body, including an error result, is
            // deserialized as it comes, so the assertions read `Result` and `Message` instead.
            return JsonConvert.DeserializeObject<T>(_Api.GetAsync(url).Result.Content.ReadAsStringAsync().Result);
        }

        private T Post<T>(string url, object body)
        {
            var content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            return JsonConvert.DeserializeObject<T>(_Api.PostAsync(url, content).Result.Content.ReadAsStringAsync().Result);
        }

        private JObject Json(string url)
        {
            // Reading floats as decimal keeps values such as 82.425 exact, so they compare equal
            // to decimal literals without passing through double.
            return JsonConvert.DeserializeObject<JObject>(_Api.GetStringAsync(url).Result, new JsonSerializerSettings { FloatParseHandling = FloatParseHandling.Decimal });
        }

        [Fact]
        public void DashboardsSumRankAndBreakDownTheTeamSales()
        {
            // With no `userId` the answer is for the signed-in manager; `userId=11` is Bruno.
            var info = Get<GetDashboardInfoResult>("api/SalesmanApp/GetDashboardInfo");
            var bruno = Get<GetDashboardResult>("api/SalesmanApp/GetDashboard?userId=11&latitude=-23.5&logintude=-46.6");
            var sales = Get<GetSalesmanSalesResult>("api/SalesmanApp/GetSalesmanSales?userId=11");
            var team = Get<GetHierarchySalesResult>("api/SalesmanApp/GetHierarchySales");
            var ranking = Get<GetRankingProductResult>("api/SalesmanApp/GetRankingProduct");

            Assert.True(info.Result, info.Message);
            Assert.Equal("Ana Souza", info.Salesman.SalesmanName);
            // Today's total must equal the sum of its hourly buckets.
            Assert.Equal(info.CurrentDateSales, info.HourlySales.Sum(h => h.Sales));
            Assert.Equal(new[] { "Bruno Lima", "Carla Dias" }, team.HierarchyList.Select(h => h.Name));
            Assert.Equal(JobEnum.Vendedor, bruno.Job);
            Assert.Equal(1, bruno.Salesman.Ranking);
            Assert.Equal(329.7m, bruno.CurrentDateSales);
            // The last entry of the daily series is today, so it matches the dashboard's figure.
            Assert.Equal(bruno.CurrentDateSales, sales.Sales.Last().Sales);
            // Bruno's sales today fall in a single hour, 10.
            Assert.Equal(new[] { 10 }, sales.HourlySales.Select(h => h.Hour));
            // Ana's month-to-date total must equal the sum over the product ranking.
            Assert.Equal(info.MonthToDateSales, ranking.ProductRanking.Sum(p => p.Sales));
            // The ranking must already come sorted by sales, highest first.
            Assert.Equal(ranking.ProductRanking.OrderByDescending(p => p.Sales).Select(p => p.ProductCode), ranking.ProductRanking.Select(p => p.ProductCode));
            Assert.Equal(1, ranking.ProductRanking[0].Ranking);
            // An unknown user gives a failed result rather than an empty dashboard.
            Assert.False(Get<GetDashboardResult>("api/SalesmanApp/GetDashboard?userId=99").Result);
        }

        /// <summary>
        /// The percentages the payload classes derive on read, as the local API writes them for the app: today's sales over
        /// the day's goal, the month's over the month's, each day's over its goal; a zero goal gives 0.
        /// </summary>
        [Theory]
        [InlineData(11, 82.425)]
        [InlineData(12, 0)]
        public void GoalPercentagesAreSalesOverGoalAndZeroWithoutGoal(int userId, decimal today)
        {
            // Worked case for user 11: 329.70 / 400 × 100 = 82.425; user 12 has no goal and gets
            // 0.
            var dashboard = Json("api/SalesmanApp/GetDashboard?userId=" + userId);
            var info = Json("api/SalesmanApp/GetDashboardInfo?userId=" + userId);
            // `Last` is today's entry of the daily series.
            var day = Json("api/SalesmanApp/GetSalesmanSales?userId=" + userId)["Sales"].Last;

            foreach (var result in new[] { dashboard, info })
            {
                Assert.Equal(today, (decimal)result["CurrentDateSalesGoalPercent"]);
                var goal = (decimal)result["MonthToDateGoal"];
                // The expected value uses the same formula; the zero-goal branch avoids the
                // `DivideByZeroException` that decimal division by zero raises.
                Assert.Equal(goal == 0 ? 0 : (decimal)result["MonthToDateSales"] / goal * 100, (decimal)result["MonthToDateSalesGoalPercent"]);
            }
            Assert.Equal(today, (decimal)day["SalesGoalPercent"]);
            // `UTCDate` must sit exactly three hours before `Date`.
            Assert.Equal((DateTime)day["Date"] - TimeSpan.FromHours(3), (DateTime)day["UTCDate"]);
        }

        [Fact]
        public void CustomersAreSavedSearchedAndReadWithTheirCampaignsNotesAndProducts()
        {
            // A new customer is saved with one mobile phone, which the later search finds by part
            // of its number.
            var saved = Post<SaveCustomerResult>("api/SalesmanApp/SaveCustomer", new SaveCustomerRequest
            {
                Document = "86288366757", CustomerName = "Lucia Nova",
                Phones = new[] { new GetCustomerPhone { PhoneType = PhoneTypeEnum.Celular, PhoneNumber = "11933332222" } }.ToList()
            });
            // A second save with the same `Document` is refused, even with a different name.
            var again = Post<SaveCustomerResult>("api/SalesmanApp/SaveCustomer", new SaveCustomerRequest { Document = "86288366757", CustomerName = "Outra" });
            // Part of the phone number is enough to find the customer; `Single` requires exactly
            // one match.
            var found = Get<SearchCustomerResult>("api/SalesmanApp/SearchCustomer?searchText=33332222");
            var lucia = Get<GetCustomerResult>("api/SalesmanApp/GetCustomer?id=" + found.Customers.Single().Id);
            var maria = Get<GetCustomerResult>("api/SalesmanApp/GetCustomer?id=1");
            // The `date` filter narrows Maria's two sales to today's one, number 1001.
            var mariaToday = Get<GetCustomerResult>("api/SalesmanApp/GetCustomer?id=1&date=" + DateTime.Today.ToString("yyyy-MM-dd"));
            var notes = Post<GetCustomerNotesResult>("api/SalesmanApp/GetCustomerNotes", new GetCustomerNotesRequest { CustomerId = 1 });
            var products = Get<SearchProductResult>("api/SalesmanApp/SearchProduct?searchText=camisa");
            var product = Get<GetProductResult>("api/SalesmanApp/GetProduct?id=" + products.Products.First().Id);

            Assert.True(saved.Result, saved.Message);
            Assert.False(again.Result);
            Assert.Equal("Lucia Nova", lucia.CustomerName);
            Assert.Equal("11933332222", lucia.Phones.Single().PhoneNumber);
            // Paging counts from 1: `offset=2&rows=1` returns the item at index 1 of the unpaged
            // list.
            Assert.Equal(Get<SearchCustomerResult>("api/SalesmanApp/SearchCustomer?searchText=").Customers[1].Id,
                Get<SearchCustomerResult>("api/SalesmanApp/SearchCustomer?searchText=&offset=2&rows=1").Customers.Single().Id);
            Assert.Equal(2, maria.Sales.Count);
            Assert.Equal("1001", mariaToday.Sales.Single().SaleNumber);
            // 350 is the same balance that `GetBalanceCustomer` returns for Maria's document.
            Assert.Equal(350m, maria.Loyalty.CurrentBalance);
            // Maria's campaigns must be the store's campaigns, with the same ids in the same
            // order.
            Assert.Equal(Get<EnumStoreCampaignResult>("api/SalesmanApp/EnumStoreCampaign").Campaigns.Select(c => c.Id), maria.Campaigns.Select(c => c.Id));
            Assert.Contains(Get<GetEligibleCampaignResult>("api/SalesmanApp/GetElegibleCampaign").EligibleCampaign, e => e.CustomerName == "Joao Pereira");
            Assert.Equal(2, Get<GetCustomerActivityResult>("api/SalesmanApp/GetCustomerActivity?id=1").Activities.Count);
            Assert.Equal("Prefere camisas azuis", notes.Notes.Single().Description);
            Assert.Equal(new[] { "Azul", "M", "G" }, product.Variations.Select(v => v.Name));
            // An unknown customer id gives a failed result.
            Assert.False(Get<GetCustomerResult>("api/SalesmanApp/GetCustomer?id=999").Result);
        }

        [Fact]
        public void AgendaActivityRegisteredConcludesItAndIsFoundBySearch()
        {
            // Taken first so the completed count can be compared after registering.
            var before = Get<GetActivityResult>("api/SalesmanApp/GetActivity");
            // `First` throws if every agenda entry is already finished.
            var entry = before.Activities.First(a => a.Status != ScheduleStatus.Finished);
            var type = Get<GetCustomerActivityTypeResult>("api/SalesmanApp/GetCustomerActivityType").CustomerActivityType.First();
            var request = new RegisterActivityRequest { ActivityId = entry.Id, CustomerId = entry.CustomerId, CustomerActivityTypeId = type.Id, Description = "Cliente retornou" };
            var registered = Post<RegisterActivityResult>("api/SalesmanApp/RegisterActivity", request);
            // The same request sent again must be refused, because an entry can be concluded only
            // once.
            var twice = Post<RegisterActivityResult>("api/SalesmanApp/RegisterActivity", request);
            var day = DateTime.Today.ToString("yyyy-MM-dd");
            // Start and end on the same day cover the whole of today.
            var search = Get<SearchActivityResult>("api/SalesmanApp/SearchActivity?startDate=" + day + "&endDate=" + day);

            Assert.True(registered.Result, registered.Message);
            Assert.False(twice.Result);
            // Completed rises by exactly one, so the refused second call left no trace.
            Assert.Equal(before.ActivitySummary.Completed + 1, Get<GetActivityResult>("api/SalesmanApp/GetActivity").ActivitySummary.Completed);
            Assert.Equal("Cliente retornou", search.Activities.Single(a => a.Id == registered.Id).Description);
        }

        [Fact]
        public void OperationStartedIsEditedAndEndedOnce()
        {
            var start = Post<StartOperationResult>("api/SalesmanApp/StartOperation", new StartOperationRequest { CustomerId = 3 });
            // `code` is used by `Add`; `sequence` picks the item for `Modify` and `Remove`.
            Func<EditOperationTypeEnum, string, byte, decimal, EditOperationResult> edit = (type, code, sequence, qty) => Post<EditOperationResult>("api/SalesmanApp/EditOperationItem",
                new EditOperationRequest { OperationId = start.OperationId, EditOperationType = type, ProductCode = code, Sequence = sequence, Quantity = qty });
            edit(EditOperationTypeEnum.Add, "CAM001", 0, 1);
            edit(EditOperationTypeEnum.Add, "TEN001", 0, 1);
            // Sequences follow the order of adding, so 1 is CAM001, set here to 2 units.
            edit(EditOperationTypeEnum.Modify, null, 1, 2);
            // Sequence 2 is TEN001; its removal leaves only CAM001 in the returned items.
            var removed = edit(EditOperationTypeEnum.Remove, null, 2, 0);
            var end = Post<EndOperationResult>("api/SalesmanApp/EndOperation", new EndOperationRequest { OperationId = start.OperationId });

            Assert.True(start.Result, start.Message);
            Assert.Equal("CAM001", removed.Items.Single().ProductCode);
            Assert.True(end.Result, end.Message);
            // 179.8 is the two remaining units of CAM001, 89.90 each.
            Assert.Equal(179.8m, end.Total);
            // An operation can be ended only once.
            Assert.False(Post<EndOperationResult>("api/SalesmanApp/EndOperation", new EndOperationRequest { OperationId = start.OperationId }).Result);
            // An unknown store code cannot start an operation.
            Assert.False(Post<StartOperationResult>("api/SalesmanApp/StartOperation", new StartOperationRequest { StoreCode = "9999" }).Result);
        }

        [Fact]
        public void PermissionAndConectaTokenOfTheSignedInUser()
        {
            string token;
            // The token comes straight from the cloud's `Token` endpoint with a password grant, so
            // it can be passed to `CheckConectaToken` below.
            using (var cloud = new HttpClient { BaseAddress = TestHost.CloudUrl })
                token = (string)JObject.Parse(cloud.PostAsync("Token", new StringContent("grant_type=password&username=" + TestHost.User + "&password=" + TestHost.Password)).Result
                    .Content.ReadAsStringAsync().Result)["access_token"];

            var permission = Get<ConectaPermissionResult>("api/SalesmanApp/GetConectaPermission");
            // With `firstAccess=false` the token is renewed: the answer carries a token that
            // differs from the one sent.
            var renewed = Get<CheckConectaTokenResult>("api/Account/CheckConectaToken?token=" + token + "&firstAccess=false");
            // With `firstAccess=true` the check passes but no token is returned.
            var first = Get<CheckConectaTokenResult>("api/Account/CheckConectaToken?token=" + token + "&firstAccess=true");

            Assert.Equal(JobEnum.Gerente, permission.Job);
            Assert.True(permission.AllowPreSale && permission.AllowGiftList);
            Assert.True(renewed.Result, renewed.Message);
            Assert.Equal(TestHost.User, renewed.UserName);
            Assert.False(string.IsNullOrEmpty(renewed.Token) || renewed.Token == token);
            Assert.True(first.Result && first.Token == null);
            // Prefixing `x` makes the token invalid, and the check fails.
            Assert.False(Get<CheckConectaTokenResult>("api/Account/CheckConectaToken?token=x" + token + "&firstAccess=true").Result);
        }

        [Fact]
        public void CustomerBalanceGivesPointsValueAndNameOnRequest()
        {
            // `getCustomer` left out still fills the name; `getCustomer=false` leaves it null.
            var balance = Get<SaleBalanceCustomerResult>("api/Sale/GetBalanceCustomer?document=52998224725&storeCode=0001");
            var withoutName = Get<SaleBalanceCustomerResult>("api/Sale/GetBalanceCustomer?document=52998224725&storeCode=0001&getCustomer=false");

            Assert.True(balance.Result, balance.Message);
            Assert.Equal("Maria Oliveira", balance.CustomerName);
            Assert.Equal(350m, balance.BalancePoints);
            // Points and value are both 350 for this customer, matching the loyalty balance read
            // through `GetCustomer`.
            Assert.Equal(350m, balance.BalanceValue);
            Assert.Null(withoutName.CustomerName);
            // An unknown store makes the lookup fail.
            Assert.False(Get<SaleBalanceCustomerResult>("api/Sale/GetBalanceCustomer?document=52998224725&storeCode=9999").Result);
        }

        /// <summary>
        /// Every action answers offline with its error result, without calling the cloud.
        /// </summary>
        [Theory]
        [InlineData("SalesmanApp/GetDashboardInfo")]
        [InlineData("SalesmanApp/GetDashboard")]
        [InlineData("SalesmanApp/GetSalesmanSales")]
        [InlineData("SalesmanApp/GetHierarchySales")]
        [InlineData("SalesmanApp/GetRankingProduct")]
        [InlineData("SalesmanApp/EnumStoreCampaign")]
        [InlineData("SalesmanApp/SearchCustomer?searchText=a")]
        [InlineData("SalesmanApp/GetCustomer?id=1")]
        [InlineData("SalesmanApp/GetElegibleCampaign")]
        [InlineData("SalesmanApp/GetCustomerActivity?id=1")]
        [InlineData("SalesmanApp/SearchProduct?searchText=a")]
        [InlineData("SalesmanApp/GetProduct?id=1")]
        [InlineData("SalesmanApp/GetActivity")]
        [InlineData("SalesmanApp/GetCustomerActivityType")]
        [InlineData("SalesmanApp/SearchActivity?startDate=2024-01-01&endDate=2024-01-02")]
        [InlineData("SalesmanApp/GetConectaPermission")]
        [InlineData("Account/CheckConectaToken?token=a&firstAccess=true")]
        [InlineData("Sale/GetBalanceCustomer?document=52998224725&storeCode=0001")]
        [InlineData("POST SalesmanApp/SaveCustomer")]
        [InlineData("POST SalesmanApp/GetCustomerNotes")]
        [InlineData("POST SalesmanApp/RegisterActivity")]
        [InlineData("POST SalesmanApp/StartOperation")]
        [InlineData("POST SalesmanApp/EditOperationItem")]
        [InlineData("POST SalesmanApp/EndOperation")]
        public void OfflineEveryActionAnswersItsError(string action)
        {
            // `Program` state is shared, and `Dispose` switches it back online.
            Program.SetClientOffline();

            // "POST " is five characters, so `Substring(5)` leaves the route; the same anonymous
            // body is posted to every POST action, and only the base result fields are read.
            var result = action.StartsWith("POST ") ? Post<GalritecApiResult>("api/" + action.Substring(5), new { CustomerId = 1 }) : Get<GalritecApiResult>("api/" + action);

            Assert.False(result.Result);
            // An offline error must also carry an explanation, not just `Result = false`.
            Assert.False(string.IsNullOrEmpty(result.Message));
        }
    }
}
