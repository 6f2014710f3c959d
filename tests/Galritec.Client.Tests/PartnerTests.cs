using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using RennoDex = Galritec.Partner.RennoDex;
using Xunit;

namespace Galritec.Client.Tests
{
    /// <summary>
    /// The partner SOAP proxies (src/Partner/RennoDex) against their stand-in, stubs/partner/server.py, on a free port.
    /// </summary>
    public class PartnerTests
    {
        /// <summary>
        /// Lazy starts the server once per process, on the first read of Value; every later test
        /// reuses the same address.
        /// </summary>
        private static readonly Lazy<string> Address = new Lazy<string>(() =>
        {
            // Under Mono the first proxy puts System.Web's configuration system into ConfigurationManager, which finds no
            // appSettings in the test domain (the program's own domain keeps them): the other tests need the one they had.
            var configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic);
            // The saved value is written back right after one throwaway proxy is built.
            var before = configSystem.GetValue(null);
            new RennoDex.Product.SkuService("localhost");
            configSystem.SetValue(null, before);

            // Binding to port 0 lets the OS choose a free port, which is read and then released so
            // the server can take it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            // Stderr is redirected and drained asynchronously by BeginErrorReadLine, so the child
            // does not block on a full pipe.
            var info = new ProcessStartInfo("python3", "server.py")
            {
                WorkingDirectory = Path.Combine(TestHost.RepositoryFolder, "stubs", "partner"),
                UseShellExecute = false,
                RedirectStandardError = true,
            };
            info.EnvironmentVariables["PARTNER_PORT"] = port.ToString();
            var process = Process.Start(info);
            process.BeginErrorReadLine();
            // Kills the server when the process exits or the domain unloads; any error from Kill,
            // such as the process having already ended, is swallowed.
            EventHandler stop = (sender, e) => { try { process.Kill(); } catch { } };
            AppDomain.CurrentDomain.ProcessExit += stop;
            AppDomain.CurrentDomain.DomainUnload += stop;

            // Up to 100 connect attempts with 100 ms sleeps, about ten seconds, until the server
            // accepts; the address returned is host:port with no scheme.
            for (var i = 0; i < 100; i++)
            {
                try { using (new TcpClient("127.0.0.1", port)) return "127.0.0.1:" + port; }
                catch (SocketException) { Thread.Sleep(100); }
            }

            // Reached only after every attempt failed; Lazy caches this exception, so later reads
            // of Value throw it too.
            throw new InvalidOperationException("The partner stand-in did not start.");
        });

        [Fact]
        public void OrderIsReadListedByStoreMovedToAnotherStateAndCancelledOnlyFromAnOpenState()
        {
            var order = new RennoDex.Order.GetOrderService(Address.Value).getOrderById("o1001", "site1");
            Assert.Equal(("SUBMITTED", "Cliente Exemplo"), (order.state, order.nameCustom));
            Assert.Equal(new[] { "sku101 2 199.80", "sku201 1 129.00" }, order.commerceItems.Select(i => i.skuId + " " + i.quantity + " " + i.amount));
            var byStore = new RennoDex.OrdersByStore.GetOrdersByStoreService(Address.Value).getOrdersByStoreOmniChannel("SUBMITTED", "site1", "loja0001@example.invalid");
            Assert.Equal(new[] { "o1001" }, byStore.ordersInfo.Select(o => o.orderId));

            // From here the test changes server state. o1001 moves to PROCESSING and is later
            // cancelled, and o1002 is set to DELIVERED, which is why its cancel is refused below.
            new RennoDex.Order.UpdateOrderService(Address.Value).updateOrderState("o1001", "PROCESSING", "site1");
            Assert.Equal("PROCESSING", new RennoDex.Order.GetOrderService(Address.Value).getOrderById("o1001", "site1").state);
            var v2 = new RennoDex.Order.UpdateOrderServiceV2(Address.Value).updateOrderStateV2(new RennoDex.Order.UpdateOrderStateInfo { orderId = "o1002", state = "DELIVERED", siteId = "site1" });
            Assert.Equal((true, "DELIVERED"), (v2.success, v2.state));

            var cancel = new RennoDex.CancelOrder.CancelOrderServiceV2(Address.Value);
            // CancelamentoEfetuado is 1 for a cancel carried out and 0 for a refusal, with
            // Resposta giving the reason.
            Assert.Equal(1, cancel.CancelaPedido("o1001", "CANCELLED", "site1").CancelamentoEfetuado);
            Assert.Equal("CANCELLED", new RennoDex.Order.GetOrderService(Address.Value).getOrderById("o1001", "site1").state);
            var refused = cancel.CancelaPedido("o1002", "CANCELLED", "site1");
            Assert.Equal((0, "Pedido no estado DELIVERED nao pode ser cancelado."), (refused.CancelamentoEfetuado, refused.Resposta));
            // An unknown order surfaces as exactly Exception thrown by the proxy, not as an empty
            // result.
            Assert.Throws<Exception>(() => new RennoDex.Order.GetOrderService(Address.Value).getOrderById("o9999", "site1"));
        }

        [Fact]
        public void ProductListsItsSkusAndASkuIsReadAlone()
        {
            var product = new RennoDex.Product.ProductService(Address.Value).getProduct("prod10");
            Assert.Equal("Camisa Polo", product.displayName);
            // Stock levels come per SKU, and a SKU with a stock level of zero is still listed.
            Assert.Equal(new[] { "sku101 12", "sku102 0" }, product.skuInfo.Select(s => s.skuId + " " + s.stockLevel));
            // A missing product is answered with an errorInfo entry instead of an exception,
            // unlike the order lookup.
            Assert.Equal("Produto prod99 nao encontrado.", new RennoDex.Product.ProductService(Address.Value).getProduct("prod99").errorInfo.Single().message);

            var sku = new RennoDex.Product.SkuService(Address.Value).getSku("sku201");
            // Value and reserved stock both come back as strings.
            Assert.Equal(("Bermuda 40", "129.00", "1"), (sku.displayName, sku.value, sku.reservedStock));
        }

        /// <summary>
        /// The stand-in has no PesquisaProdutoV2 page and answers its product search with a SOAP fault.
        /// </summary>
        [Fact]
        public void ProductSearchV2FailureIsThrownNotAnsweredAsAnEmptyProduct()
        {
            // Assert.Throws requires exactly Exception; the SOAP fault itself is kept as its
            // InnerException.
            var error = Assert.Throws<Exception>(() => new RennoDex.OmniProduto.OmniProdutoV2(Address.Value).GetProdutoOmni("sku101", "1"));
            Assert.IsType<System.Web.Services.Protocols.SoapException>(error.InnerException);
        }

        [Fact]
        public void ShippingIsPricedByWeightAndTimedByTheZipCodeRegion()
        {
            var result = new RennoDex.ShippingMethods.GetShippingMethods(Address.Value).getShippingMethods("20010000", "1.2", "site1");
            Assert.True(result.success);
            Assert.Equal(new[] { "Normal 15.00 7", "Expressa 30.00 4" }, result.shippingMethods.Select(m => m.method + " " + m.value + " " + m.deliveryTime));
            var v2 = new RennoDex.ShippingMethodsV2.GetShippingMethods(Address.Value).getShippingMethods("01001000", "0.5", "site1").shippingMethods[1];
            // The delivery date of the second V2 method is two days from today in yyyy-MM-dd, so
            // the expected value is computed at run time.
            Assert.Equal(("25.00", DateTime.Today.AddDays(2).ToString("yyyy-MM-dd")), (v2.value, v2.deliveryDate));
        }

        [Fact]
        public void PickupStoresAreThoseOfTheState()
        {
            var stores = new RennoDex.StoresByState.GetStoresByState(Address.Value);
            // The state is sent in lower case and still matches.
            Assert.Equal(new[] { "0001 Loja Centro", "0002 Loja Norte" }, stores.getStoresByState("sp", "site1").inStorePickups.Select(s => s.id + " " + s.name));
            var none = stores.getStoresByState("AM", "site1");
            // A state with no stores gives success false, a null list and one error message.
            Assert.Equal((false, null), (none.success, none.inStorePickups));
            Assert.Equal("Nenhuma loja em AM.", none.errors.Single().message);
        }
    }
}
