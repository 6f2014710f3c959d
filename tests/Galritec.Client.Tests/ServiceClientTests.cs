/*
 * Tests `GalritecServiceClient` and some model helpers against an `HttpListener` registered on the
 * cloud address, after the cloud itself is stopped. A background thread answers each request.
 * Before replying, it stores the headers and body of each request under the last path segment and
 * queues each query string. Tests set `_Status`, `_Body` or `_Statuses` before the call, then
 * inspect what was received. `Dispose` closes the listener, which ends the answering thread, and
 * puts the program back online.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Galritec.Client.Model.WebApi;
using Galritec.Model;
using Xunit;
using static Galritec.Client.Tests.ClientTests;

namespace Galritec.Client.Tests
{
    /// <summary>
    /// GalritecServiceClient against a listener on the cloud address of App.config, in place of the stand-in.
    /// </summary>
    public class ServiceClientTests : IDisposable
    {
        /// <summary>
        /// Registered on `TestHost.CloudUrl`, so the program's cloud calls arrive here.
        /// </summary>
        private readonly HttpListener _Listener = new HttpListener();
        /// <summary>
        /// Default reply for any request not matched by the rules in `Answer`.
        /// </summary>
        private int _Status = 200;
        private string _Body = "{}";
        /// <summary>Statuses other than _Status, and what was received, by the last segment of the path.</summary>
        private readonly ConcurrentDictionary<string, int> _Statuses = new ConcurrentDictionary<string, int>();
        /// <summary>
        /// A later request with the same last segment overwrites the earlier one, so only the
        /// latest of each name is kept.
        /// </summary>
        private readonly ConcurrentDictionary<string, Tuple<NameValueCollection, string>> _Received = new ConcurrentDictionary<string, Tuple<NameValueCollection, string>>();
        /// <summary>
        /// Keeps every query string in arrival order, including those of token and connectivity
        /// requests.
        /// </summary>
        private readonly ConcurrentQueue<NameValueCollection> _Queries = new ConcurrentQueue<NameValueCollection>();

        public ServiceClientTests()
        {
            // The cloud is stopped so that requests to its address reach this listener instead.
            TestHost.StopCloud();
            TestHost.StartProgram();
            _Listener.Prefixes.Add(TestHost.CloudUrl.ToString());
            _Listener.Start();
            // A background thread, so it does not keep the test process alive.
            new Thread(Answer) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            _Listener.Close();
            Program.SetClientOnline();
        }

        private void Answer()
        {
            while (_Listener.IsListening)
            {
                HttpListenerContext context;
                // `Close` in `Dispose` makes `GetContext` throw, which ends the loop.
                try { context = _Listener.GetContext(); } catch { return; }

                var path = context.Request.Url.AbsolutePath;
                // For a path ending in "/api/Client/GetSettings" the name is "GetSettings".
                var name = path.Substring(path.LastIndexOf('/') + 1);
                // The body is read before the reply is written.
                using (var reader = new StreamReader(context.Request.InputStream)) _Received[name] = Tuple.Create(context.Request.Headers, reader.ReadToEnd());
                // Precedence: `generate_204` gets 204, `Token` gets 200 even when `_Status` is
                // 500, then a per-name status, then the default. This lets failures hit the call
                // under test and not the sign-in.
                var status = path.EndsWith("/generate_204") ? 204 : path.EndsWith("/Token") ? 200 : _Statuses.TryGetValue(name, out var named) ? named : _Status;
                _Queries.Enqueue(context.Request.QueryString);
                // A `Token` request gets an access token with an expiry one hour ahead in sortable
                // "s" format; a 204 reply has an empty body.
                var body = status == 204 ? "" : path.EndsWith("/Token") ? "{\"access_token\":\"abc\",\"ExpiresDateTime\":\"" + DateTime.Now.AddHours(1).ToString("s") + "\"}" : _Body;
                var bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                // The length is set before the body is written.
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        [Fact]
        public void SuccessfulReplyIsReadIntoTheResult()
        {
            _Body = "{\"SyncInterval\":15,\"UploadInventory\":true,\"RequestLogUserName\":\"ana\"}";

            var result = Program.ServiceClient.GetSettings("c1", "1.0.0", "0001", "01", "Client", "", 0, 10);

            Assert.True(result.Result);
            Assert.Equal(15, result.SyncInterval);
            Assert.True(result.UploadInventory);
            Assert.Equal("ana", result.RequestLogUserName);
            // A successful reply leaves the program online.
            Assert.False(Program.Offline);
        }

        [Fact]
        public void ServerErrorComesBackAsFailedResultAndServiceClientGoesOffline()
        {
            // A plain-text 500 reply: its text must reach `Message`, and the service client
            // switches the program offline.
            _Status = 500;
            _Body = "falha no servidor";

            var result = Program.ServiceClient.GetSettings("c1", "1.0.0", "0001", "01", "Client", "", 0, 10);

            Assert.False(result.Result);
            Assert.True(result.IsException);
            Assert.Contains("falha no servidor", result.Message);
            Assert.True(Program.Offline);
        }

        [Fact]
        public void SyncClientFailureLeavesTheOnlineState()
        {
            _Status = 500;

            // The sync client hits the same failure, but `Offline` stays false.
            var result = Program.SyncClient.GetSettings("c1", "1.0.0", "0001", "01", "Client", "", 0, 10);

            Assert.False(result.Result);
            Assert.False(Program.Offline);
        }

        [Fact]
        public void TokenIsAskedWithAnEncodedFormOfTheCredentials()
        {
            // The password holds every character with a meaning in a form body: `&`, `=`, `+`, `%`
            // and space.
            TestHost.StartProgram(password: "a&b=c+d%e f");

            Program.ServiceClient.GetSettings("c1", "1.0.0", "0001", "01", "Client", "", 0, 10);

            var token = _Received["Token"];
            // Pairs split on `&` and then on the first `=`, with `+` read as space before
            // unescaping; the password round-trips only if it was sent encoded, for example as
            // "a%26b%3Dc%2Bd%25e+f".
            var form = token.Item2.Split('&').Select(it => it.Split(new[] { '=' }, 2)).ToDictionary(it => it[0], it => Uri.UnescapeDataString(it[1].Replace('+', ' ')));
            Assert.StartsWith("application/x-www-form-urlencoded", token.Item1["Content-Type"]);
            Assert.Equal("password", form["grant_type"]);
            Assert.Equal(TestHost.User, form["username"]);
            Assert.Equal("a&b=c+d%e f", form["password"]);
        }

        [Fact]
        public void ThePortOfAPosRequestSetsTheEnvironmentOfThatRequestOnly()
        {
            // Reply for `GetBooleanParameter`.
            _Body = "true";

            // The request on port 2011 runs on another thread and finishes before the
            // background-style call below.
            Task.Run(() => { using (var api = TestHost.Api(2011)) api.GetAsync("api/Client/GetBooleanParameter?parameter=X").Wait(); }).Wait();
            var fromValidationPort = _Received["GetBooleanParameter"].Item1["Validation"];
            // A background job's call afterwards, away from that request.
            Program.ServiceClient.GetSettings("c1", "1.0.0", "0001", "01", "Client", "", 0, 10);

            Assert.Equal("True", fromValidationPort);
            // The call made afterwards carries "False", so the environment chosen by port 2011
            // applied to that request only.
            Assert.Equal("False", _Received["GetSettings"].Item1["Validation"]);
        }

        [Theory]
        [InlineData("uploadfile-000000005.zip", 403)]
        [InlineData("FinishUpload", 500)]
        public void IntegrationUploadFailsWhenTheBlobOrTheFinishCallFails(string failing, int status)
        {
            // Reply to the upload-start call: `CargaId` 5 and a `Uri` that points back at this
            // listener's "blob" path, so the blob upload also arrives here.
            _Body = "{\"CargaId\":5,\"Account\":\"sv=2018-03-28&sig=x\",\"Uri\":\"" + TestHost.CloudUrl + "blob\"}";
            _Statuses["uploadfile-000000005.zip"] = 201;
            // Set after the 201 line, so when the blob itself is the failing case its status
            // overrides 201.
            _Statuses[failing] = status;
            var request = new IntegradorCustomerRequest();
            request.Customer.Add(new IntegradorCustomerRequestItem { CustomerDocument = "52998224725", CustomerName = "Ana Souza" });

            GalritecApiResult result;
            using (var api = TestHost.Api())
                result = Post<GalritecApiResult>(api, "api/Integrador/UploadCustomer", request);

            // Proves the failing call was actually made, and not skipped by an earlier failure.
            Assert.True(_Received.ContainsKey(failing));
            Assert.False(result.Result);
        }

        [Fact]
        public void ErrorResultKeepsTheServerMessageOrExplainsTheMissingService()
        {
            // A refusal keeps the server's message, while an exception is turned into the
            // service-unavailable text.
            var refused = new GalritecApiResult { Result = false, Message = "Cliente não encontrado" }.GetErrorResult();
            var failed = new GalritecApiResult { IsException = true, Message = "timeout" }.GetErrorResult();

            Assert.False(refused.Result);
            Assert.Equal("Cliente não encontrado", refused.Message);
            Assert.False(failed.Result);
            Assert.StartsWith("A comunicação com o Beltaro Reshop está indisponível.", failed.Message);
            Assert.EndsWith("Não será possível efetuar a operação.", failed.Message);
        }

        [Fact]
        public void QuantitiesAndCoordinatesGoWithADotWhateverTheMachineCulture()
        {
            // pt-BR formats 1.5 as "1,5", so any culture-dependent formatting would show in the
            // queries.
            var previous = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
            try
            {
                Program.ServiceClient.AddItem(1, "CAM001", 1.5m, ItemSaleTypeEnum.Product);
                Program.ServiceClient.ChangeItemQuantity(1, 2, 2.5m);
                Program.ServiceClient.AddItemGiftList(3, "CAM001", 0.5m);
                Program.ServiceClient.SetSkuPurchased(3, "CAM001", 0.25m, null);
                Program.ServiceClient.RemoveItemGiftList(3, "CAM001", 0.75m);
                Program.ServiceClient.GetDashboard(0, -23.5f, -46.6f);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = previous;
            }

            // `+` binds tighter than `??`, so queries without `qty` give "latitude logintude"
            // joined by a space.
            var sent = _Queries.Where(q => q["qty"] != null || q["latitude"] != null).Select(q => q["qty"] ?? q["latitude"] + " " + q["logintude"]);
            // Order follows the calls: five quantities, then the dashboard's coordinates.
            Assert.Equal(new[] { "1.5", "2.5", "0.5", "0.25", "0.75", "-23.5 -46.6" }, sent);
        }

        /// <summary>
        /// `FieldsList` is an array and `Parent` a class, so neither counts as a simple property
        /// for a CSV column.
        /// </summary>
        public class CsvRow
        {
            public string[] FieldsList { get; set; }
            public string Code { get; set; }
            public int? Quantity { get; set; }
            public CsvRow Parent { get; set; }
        }

        public class ListHolder
        {
            public List<string> Codes { get; set; }
            public List<int> Quantities { get; set; }
            public List<decimal> Prices { get; set; }
        }

        [Fact]
        public void CsvHasAColumnForEachListedFieldOrOwnSimplePropertyWhetherNullOrNot()
        {
            // With `FieldsList` set, its names pick the columns, and the null `Code` gives an
            // empty first field.
            Assert.Equal(";2", new CsvRow { FieldsList = new[] { "Code", "Quantity" }, Quantity = 2 }.AsCsv(';'));
            // Without `FieldsList`, the simple properties `Code` and `Quantity` give the columns,
            // in declaration order.
            Assert.Equal("A;1", new CsvRow { Code = "A", Quantity = 1 }.AsCsv(';'));
            // A set `Parent` still adds no column.
            Assert.Equal("A;1", new CsvRow { Code = "A", Quantity = 1, Parent = new CsvRow() }.AsCsv(';'));
        }

        [Fact]
        public void CopiedListsKeepTheirStringsAndNumbers()
        {
            var source = new ListHolder { Codes = new List<string> { "CAM001", "TEN001" }, Quantities = new List<int> { 2, 3 }, Prices = new List<decimal> { 89.90m, 299.90m } };

            // `CopyPropertiesFrom` returns the target as `object`, hence the cast.
            var copy = (ListHolder)new ListHolder().CopyPropertiesFrom(source, false);

            Assert.Equal(source.Codes, copy.Codes);
            Assert.Equal(source.Quantities, copy.Quantities);
            Assert.Equal(source.Prices, copy.Prices);
        }
    }
}
