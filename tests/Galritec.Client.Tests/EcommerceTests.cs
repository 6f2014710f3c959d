/*
 * Runs order flows through the program's local API: addresses, quotes, submitting, confirming,
 * cancelling, store supply and invoicing, OmniCluster orders and Oficina requests. LocalApiTest
 * starts the cloud and the program before each test and sets the client back online afterwards.
 * Its Get and Post open a new HttpClient per call and assert a success status before
 * deserializing. The expected stores, totals and messages depend on the seed data of the cloud
 * TestHost starts: products CAM002, CAL001 and TEN001 at stores 0001 to 0003. Products are always
 * priced at 50 by Items.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using Galritec.Model;
using Newtonsoft.Json;
using Xunit;

namespace Galritec.Client.Tests
{
    /// <summary>
    /// The local API of the POS (TestHost.Api) for online orders and store services, against the cloud stand-in.
    /// </summary>
    public abstract class LocalApiTest : IDisposable
    {
        /// <summary>A customer of the stand-in's seed, with an address in RJ.</summary>
        protected const string Maria = "52998224725";

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with both hosts running.
        /// </summary>
        protected LocalApiTest()
        {
            TestHost.StartCloud();
            TestHost.StartProgram();
        }

        public void Dispose()
        {
            // xUnit calls Dispose after each test, so a test that left the client offline does not
            // carry that state into the next one.
            Program.SetClientOnline();
        }

        protected static T Get<T>(string url)
        {
            using (var api = TestHost.Api())
                return Read<T>(api.GetAsync(url).Result);
        }

        protected static T Post<T>(string url, object body)
        {
            using (var api = TestHost.Api())
                return Read<T>(api.PostAsync(url, new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json")).Result);
        }

        private static T Read<T>(HttpResponseMessage response)
        {
            // The whole response is the assert message, so a failing call shows its status line in
            // the test output.
            Assert.True(response.IsSuccessStatusCode, response.ToString());
            return JsonConvert.DeserializeObject<T>(response.Content.ReadAsStringAsync().Result);
        }

        protected static string NewDocument() => DateTime.Now.Ticks.ToString().Substring(7);
    }

    public class EcommerceTests : LocalApiTest
    {
        /// <summary>
        /// Arguments alternate product code and quantity, so there are Length / 2 items and an odd
        /// last argument is ignored. ("CAM002", 1, "CAL001", 1) gives two items, each at price 50.
        /// A quantity that is not a boxed int throws InvalidCastException.
        /// </summary>
        private static List<EcommerceItem> Items(params object[] codeAndQuantity) => Enumerable.Range(0, codeAndQuantity.Length / 2)
            .Select(i => new EcommerceItem { ProductCode = (string)codeAndQuantity[2 * i], Quantity = (int)codeAndQuantity[2 * i + 1], Price = 50m })
            .ToList();

        /// <summary>An order of the seed customer, to her RJ address, submitted and confirmed at store 0001.</summary>
        private static string ConfirmedOrder(params object[] codeAndQuantity)
        {
            // The order goes to the seed customer's existing address and fails the test, with the
            // program's message, if the submit is refused.
            var order = Post<SubmitEcommerceResult>("api/Ecommerce/SubmitEcommerce",
                new SubmitEcommerceRequest { StoreCode = "0001", CustomerDocument = Maria, AddressId = "C00000-1", Items = Items(codeAndQuantity) });
            Assert.True(order.Result, order.Message);
            Assert.True(Post<ConfirmEcommerceResult>("api/Ecommerce/ConfirmEcommerce", new ConfirmEcommerceRequest { OrderId = order.OrderId }).Result);
            return order.OrderId;
        }

        [Fact]
        public void CheckoutShipsToANewAddressAndPrintsTheReceiptOfTheConfirmedOrder()
        {
            // A four-digit zip is refused with its message before any lookup, while the hyphenated
            // eight-digit form is accepted and must return exactly one address.
            Assert.Equal("CEP inválido: informe os 8 dígitos.", Get<QueryZipAddressResult>("api/Ecommerce/QueryZipAddress?zipCode=3013").Message);
            var address = Get<QueryZipAddressResult>("api/Ecommerce/QueryZipAddress?zipCode=30130-000").Addresses.Single();
            address.Number = "7";
            // The address is added with a number, then changed through the Modify route. The
            // listing must show the new complement under the same Id.
            var added = Post<AddEcommerceAddressResult>("api/Ecommerce/AddEcommerceAddress", new AddEcommerceAddressRequest { CustomerDocument = Maria, Address = address });
            added.Address.Complement = "casa";
            Assert.True(Post<AddEcommerceAddressResult>("api/Ecommerce/ModifyEcommerceAddress", new AddEcommerceAddressRequest { CustomerDocument = Maria, Address = added.Address }).Result);
            Assert.Contains(Get<GetEcommerceAddressResult>("api/Ecommerce/GetEcommerceAddresses?customerDocument=" + Maria).Addresses, a => a.Id == added.Address.Id && a.Complement == "casa");
            Assert.Equal(new[] { "0003" }, Get<GetEcommerceAddressResult>("api/Ecommerce/GetEcommerceStores?state=RJ").Stores.Select(s => s.StoreCode));

            var quote = Post<SimulateEcommerceResult>("api/Ecommerce/SimulateEcommerce", new SimulateEcommerceRequest { StoreCode = "0001", ZipCode = "30130000", Items = Items("CAM002", 1, "CAL001", 1) });
            // The quote assigns each item a supplying store, 0002 first and then 0001.
            Assert.Equal(new[] { "0002", "0001" }, quote.Items.Select(i => i.StoreCode));
            // The total is 100 for two items at 50 plus 2 × 25, and the extra amount matches the
            // two supplying stores listed.
            Assert.Equal(100m + 2 * 25m, quote.TotalValue);
            var order = Post<SubmitEcommerceResult>("api/Ecommerce/SubmitEcommerce",
                new SubmitEcommerceRequest { StoreCode = "0001", CustomerDocument = Maria, AddressId = added.Address.Id, Items = quote.Items });
            var confirm = new ConfirmEcommerceRequest { OrderId = order.OrderId, TransactionNumber = "NSU" + order.OrderId, SaleNumber = "77" };
            Assert.True(Post<ConfirmEcommerceResult>("api/Ecommerce/ConfirmEcommerce", confirm).Result);
            // Confirming twice is refused the second time with an already-confirmed message, so
            // confirmation happens only once per order.
            Assert.Equal("Pedido " + order.OrderId + " já confirmado.", Post<ConfirmEcommerceResult>("api/Ecommerce/ConfirmEcommerce", confirm).Message);

            Assert.Equal(SaleStateEnum.EmAndamento, Get<QueryEcommerceResult>("api/Ecommerce/QueryEcommerce?orderId=" + order.OrderId).Status);
            // The receipt is found with an empty orderId, from the transaction number and sale
            // number given at confirmation, and is laid out for 40 columns.
            var receipt = Get<EcommerceReceiptResult>("api/Ecommerce/GetEcommerceReceipt?orderId=&transactionNumber=NSU" + order.OrderId + "&saleNumber=77&columns=40").Receipt.Split('\n');
            Assert.Contains("Pedido: " + order.OrderId, receipt);
            // The last line is 5 characters of TOTAL plus the value padded to 35, filling the 40
            // columns. 150.00 is the quote's total.
            Assert.Equal("TOTAL" + "150.00".PadLeft(35), receipt.Last());
        }

        [Theory]
        [InlineData("CancelEcommerce")]
        [InlineData("AtgCancelEcommerce")]
        public void BothCancelRoutesCancelTheOrderAndGiveItsStockBack(string action)
        {
            // The stock sums every TEN001 line the inventory returns, so stock moving between
            // stores does not change the figure.
            Func<decimal> stock = () => Post<GetEcommerceInventoryResult>("api/Ecommerce/GetEcommerceInventory", new GetEcommerceInventoryRequest { StoreCode = "0001" })
                .Items.Where(i => i.ProductCode == "TEN001").Sum(i => i.Quantity);
            var before = stock();
            var order = ConfirmedOrder("TEN001", 1);

            Assert.True(Post<ConfirmEcommerceResult>("api/Ecommerce/" + action, new ConfirmEcommerceRequest { OrderId = order }).Result);
            Assert.Equal(SaleStateEnum.Cancelado, Get<QueryEcommerceResult>("api/Ecommerce/QueryEcommerce?orderId=" + order).Status);
            Assert.Equal(before, stock());
            // A second cancel of the same order is refused on both routes.
            Assert.False(Post<ConfirmEcommerceResult>("api/Ecommerce/" + action, new ConfirmEcommerceRequest { OrderId = order }).Result);
        }

        [Fact]
        public void SupplyingStoreDownloadsSimulatesAndInvoicesItsOrders()
        {
            var order = ConfirmedOrder("CAM002", 1, "TEN001", 1);
            // The order shows up under RJ, the state of the seed address, and in store 0002's
            // download list.
            Assert.Contains(Get<EnumEcommerceResult>("api/Ecommerce/EnumEcommerceByState?state=RJ").Requests, r => r.OrderId == order);
            Assert.Contains(Get<EnumOmniClusterResult>("api/Ecommerce/EnumStoreEcommerce?storeCode=0002").Requests, r => r.OrderId == order);

            Assert.True(Get<GalritecApiResult>("api/Ecommerce/ConfirmStoreEcommerceDownload?storeCode=0002&orderNumber=" + order).Result);
            // After the download is confirmed, the order leaves store 0002's list.
            Assert.DoesNotContain(Get<EnumOmniClusterResult>("api/Ecommerce/EnumStoreEcommerce?storeCode=0002").Requests, r => r.OrderId == order);
            var quote = Post<SimulateEcommerceResult>("api/Ecommerce/SimulateStoreEcommerce", new SimulateEcommerceRequest { StoreCode = "0003", ZipCode = "20040002", Items = Items("CAL001", 2) });
            // Two CAL001 at 50 plus 10 to this zip from store 0003 gives 110.
            Assert.Equal(100m + 10m, quote.TotalValue);

            // The URL ends at storeCode= so that each call below only has to append the store
            // being tested.
            var invoice = "api/Ecommerce/SetStoreEcommerceInvoice?orderId=" + order + "&carrier=Correio&tracking=BR1&invoiceNumber=901&invoiceKey=K901&invoiceDate=2030-01-02&storeCode=";
            // Store 0001 took the order but does not supply it, so its invoice is refused. The
            // supplying store's invoice is accepted and closes the order.
            Assert.Equal("A loja 0001 não atende o pedido " + order + ".", Get<GalritecApiResult>(invoice + "0001").Message);
            Assert.True(Get<GalritecApiResult>(invoice + "0002").Result);
            Assert.Equal(SaleStateEnum.Concluido, Get<QueryEcommerceResult>("api/Ecommerce/QueryEcommerce?orderId=" + order).Status);
        }

        [Theory]
        [InlineData(null, "0002")]
        [InlineData("0001", "0001")]
        public void EcommerceInventoryWritesTheStoreCodeOnlyWhereTheDatabaseHasNone(string stored, string inDatabase)
        {
            // The program restarts with the given stored store code, which is null in the first
            // case and 0001 in the second.
            TestHost.StartProgram(storeCode: stored);

            var result = Post<GetEcommerceInventoryResult>("api/Ecommerce/GetEcommerceInventory", new GetEcommerceInventoryRequest { StoreCode = "0002" });

            // Asking as store 0002 also returns lines of store 0003.
            Assert.Contains(result.Items, i => i.StoreCode == "0003" && i.ProductCode == "TEN001");
            // The in-memory store code is polled for up to 50 tries, 100 ms apart, before it must
            // read 0002 in both cases. The database row gets 0002 only where it held none and
            // keeps 0001 otherwise.
            for (var i = 0; i < 50 && Program.ClientInfo.StoreCode != "0002"; i++) Thread.Sleep(100);
            Assert.Equal("0002", Program.ClientInfo.StoreCode);
            using (var db = new GalritecDataModelContainer())
                Assert.Equal(inDatabase, db.ClientInfo.AsNoTracking().Single().StoreCode);
        }

        [Fact]
        public void OmniClusterOrderIsSuppliedByTheClusterInvoicedAndMoved()
        {
            Assert.Equal(OmniClusterTypeEnum.TodasLojas, Get<GetOmniClusterResult>("api/OmniCluster/GetOmniCluster?storeCode=0001").OmniClusterType);
            // The inventoryStoreCode filter restricts the lines to store 0003.
            Assert.Equal(new[] { "0003" }, Get<GetOmniClusterInventoryResult>("api/OmniCluster/GetOmniClusterInventory?storeCode=0001&productCode=TEN001&inventoryStoreCode=0003").Items.Select(i => i.StoreCode));
            var address = Post<AddEcommerceAddressResult>("api/OmniCluster/AddOmniClusterAddress", new AddEcommerceAddressRequest { CustomerDocument = Maria, Address = new VtexAddress { ZipCode = "01001000", Street = "Praca da Se", State = "SP" } }).Address;
            address.Number = "1";
            Assert.True(Post<AddEcommerceAddressResult>("api/OmniCluster/ModifyOmniClusterAddress", new AddEcommerceAddressRequest { CustomerDocument = Maria, Address = address }).Result);
            Assert.Contains(Get<GetEcommerceAddressResult>("api/OmniCluster/GetOmniClusterAddresses?storeCode=0001&customerDocument=" + Maria).Addresses, a => a.Id == address.Id && a.Number == "1");

            var items = Items("CAL001", 3, "CAM002", 1);
            // Three CAL001 and one CAM002 to the SP zip are assigned to stores 0003 and 0002, in
            // that order.
            Assert.Equal(new[] { "0003", "0002" }, Post<SimulateOmniClusterResult>("api/OmniCluster/SimulateOmniCluster", new SimulateOmniClusterRequest { StoreCode = "0001", ZipCode = "01001000", Items = items }).Items.Select(i => i.StoreCode));
            var order = Post<SubmitOmniClusterResult>("api/OmniCluster/SubmitOmniCluster", new SubmitOmniClusterRequest { StoreCode = "0001", CustomerDocument = Maria, AddressId = address.Id, Items = items }).OrderNumber;
            Assert.True(Post<ConfirmOmniClusterResult>("api/OmniCluster/ConfirmOmniCluster", new ConfirmOmniClusterRequest { StoreCode = "0001", OrderNumber = order }).Result);
            Assert.Contains(Get<EnumOmniClusterResult>("api/OmniCluster/EnumStoreOmniClusterRequest?inventoryStoreCode=0003").Requests, r => r.OrderId == order);
            // A range whose start is above its end is refused with a message naming both bounds.
            Assert.Equal("Faixa de status inválida: 3 a 2.", Get<EnumOmniClusterResult>("api/OmniCluster/EnumOmniCluster?storeCode=0001&statusStart=3&statusEnd=2").Message);
            // Status 2 is what the confirmed order carries at this point.
            Assert.Contains(Get<EnumOmniClusterResult>("api/OmniCluster/EnumOmniCluster?storeCode=0001&statusStart=2&statusEnd=2").Requests, r => r.OrderId == order);

            Assert.True(Post<GalritecApiResult>("api/OmniCluster/SetOmniClusterInvoice", new SetOmniClusterInvoiceRequest { StoreCode = "0003", OrderNumber = order, InvoiceType = OmniClusterInvoiceTypeEnum.Remessa, InvoiceNumber = "55", InvoiceKey = "K55" }).Result);
            // The Remessa invoice is set by supplying store 0003 and read back by the selling
            // store 0001 as one formatted message.
            Assert.Equal("NF 55 chave K55 (loja 0003)", Get<GalritecApiResult>("api/OmniCluster/GetOmniClusterInvoice?storeCode=0001&orderNumber=" + order + "&invoiceType=Remessa").Message);
            Assert.True(Get<GalritecApiResult>("api/OmniCluster/SetOmniClusterStatus?storeCode=0001&orderNumber=" + order + "&status=4").Result);
            // The status is compared as a byte, the same number 4 the status route was given.
            Assert.Equal(4, (byte)Get<QueryOmniClusterResult>("api/OmniCluster/QueryOmniCluster?storeCode=0001&orderNumber=" + order).Status);
            Assert.True(Post<ConfirmOmniClusterResult>("api/OmniCluster/CancelOmniCluster", new ConfirmOmniClusterRequest { StoreCode = "0001", OrderNumber = order }).Result);
        }

        [Fact]
        public void WorkshopRequestIsLinkedToItsOnlineOrderAndItsQuantityChanged()
        {
            // OF1002 is a workshop request in the seed data for store 0002.
            Assert.Contains(Get<EnumEcommerceResult>("api/Oficina/EnumEcommerce?storeCode=0002").Requests, r => r.OrderId == "OF1002");

            Assert.True(Get<GalritecApiResult>("api/Oficina/SetEcommerceOrderId?orderId=OF1002&ecommerceOrderId=V-88").Result);
            // An unknown item id is refused with a message naming the item and the request. Item 1
            // then takes the new quantity, which the query returns as its single item.
            Assert.Equal("Item 9 não encontrado na requisição OF1002.", Get<GalritecApiResult>("api/Oficina/SetEcommerceItemQuantity?orderId=OF1002&itemId=9&quantity=1").Message);
            Assert.True(Get<GalritecApiResult>("api/Oficina/SetEcommerceItemQuantity?orderId=OF1002&itemId=1&quantity=3").Result);

            var request = Get<QueryEcommerceResult>("api/Oficina/QueryEcommerce?orderId=OF1002");
            Assert.Equal("V-88", request.EcommerceOrderId);
            Assert.Equal(3m, request.Items.Single().Quantity);
        }
    }
}
