using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Galritec.Model;
using Xunit;

namespace Galritec.Client.Tests
{
    /// <summary>
    /// GalritecServiceClient against a listener on the cloud address of App.config, in place of the stand-in.
    /// </summary>
    public class ServiceClientTests : IDisposable
    {
        private readonly HttpListener _Listener = new HttpListener();
        private int _Status = 200;
        private string _Body = "{}";
        private readonly ConcurrentQueue<NameValueCollection> _Queries = new ConcurrentQueue<NameValueCollection>();

        public ServiceClientTests()
        {
            TestHost.StopCloud();
            TestHost.StartProgram();
            _Listener.Prefixes.Add(TestHost.CloudUrl.ToString());
            _Listener.Start();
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
                try { context = _Listener.GetContext(); } catch { return; }

                var path = context.Request.Url.AbsolutePath;
                _Queries.Enqueue(context.Request.QueryString);
                var status = path.EndsWith("/generate_204") ? 204 : path.EndsWith("/Token") ? 200 : _Status;
                var body = status == 204 ? "" : path.EndsWith("/Token") ? "{\"access_token\":\"abc\",\"ExpiresDateTime\":\"" + DateTime.Now.AddHours(1).ToString("s") + "\"}" : _Body;
                var bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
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
            Assert.False(Program.Offline);
        }

        [Fact]
        public void ServerErrorComesBackAsFailedResultAndServiceClientGoesOffline()
        {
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

            var result = Program.SyncClient.GetSettings("c1", "1.0.0", "0001", "01", "Client", "", 0, 10);

            Assert.False(result.Result);
            Assert.False(Program.Offline);
        }

        [Fact]
        public void ErrorResultKeepsTheServerMessageOrExplainsTheMissingService()
        {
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

            var sent = _Queries.Where(q => q["qty"] != null || q["latitude"] != null).Select(q => q["qty"] ?? q["latitude"] + " " + q["logintude"]);
            Assert.Equal(new[] { "1.5", "2.5", "0.5", "0.25", "0.75", "-23.5 -46.6" }, sent);
        }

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
            Assert.Equal(";2", new CsvRow { FieldsList = new[] { "Code", "Quantity" }, Quantity = 2 }.AsCsv(';'));
            Assert.Equal("A;1", new CsvRow { Code = "A", Quantity = 1 }.AsCsv(';'));
            Assert.Equal("A;1", new CsvRow { Code = "A", Quantity = 1, Parent = new CsvRow() }.AsCsv(';'));
        }

        [Fact]
        public void CopiedListsKeepTheirStringsAndNumbers()
        {
            var source = new ListHolder { Codes = new List<string> { "CAM001", "TEN001" }, Quantities = new List<int> { 2, 3 }, Prices = new List<decimal> { 89.90m, 299.90m } };

            var copy = (ListHolder)new ListHolder().CopyPropertiesFrom(source, false);

            Assert.Equal(source.Codes, copy.Codes);
            Assert.Equal(source.Quantities, copy.Quantities);
            Assert.Equal(source.Prices, copy.Prices);
        }
    }
}
