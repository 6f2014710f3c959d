using System.Collections.Generic;
using System.Linq;
using Galritec.Model;
using Xunit;
using static Galritec.Client.Tests.FidelidadeTests;

namespace Galritec.Client.Tests
{
    /// <summary>
    /// api/PreSale (jobs 11 to 15) through the local API and the cloud stand-in: seed products CAM001 (barcodes ...011 and
    /// ...028, 89.90) and TEN001 (...059, 299.90), sale categories 1 and 2, terminals 1, 2 and 3 (a pre-sale tablet) of store
    /// 0001; customer 52998224725 holds 500 loyalty points.
    /// </summary>
    public class PreSaleTests : System.IDisposable
    {
        public PreSaleTests()
        {
            TestHost.StartCloud();
            TestHost.StartProgram();
        }

        public void Dispose()
        {
            Program.SetClientOnline();
        }

        /// <summary>
        /// Passing null as sku skips AddItem. The result comes from GetPreSale, not
        /// CreateNewPreSale, so its Items and Total include the item; with the defaults that is two
        /// CAM001 at 89.90, total 179.80.
        /// </summary>
        public static PreSaleResult NewPreSale(string sku = "CAM001", decimal qty = 2, string document = "")
        {
            var presale = Send<PreSaleResult>("api/PreSale/CreateNewPreSale?saleCategoryId=1&salesmanCode=V01&customerDocument=" + document);
            if (sku != null) Send<AddItemResult>("api/PreSale/AddItem?preSaleId=" + presale.Id + "&sku=" + sku + "&qty=" + qty + "&productType=1");
            return Send<PreSaleResult>("api/PreSale/GetPreSale?preSaleId=" + presale.Id);
        }

        [Fact]
        public void PreSaleIsCreatedFoundTrackedAndCancelled()
        {
            // A random six-character suffix keeps the number unique, so the list search below
            // finds exactly one pre-sale even when earlier tests share the same cloud.
            var number = "PV" + System.Guid.NewGuid().ToString("N").Substring(0, 6);
            var created = Send<PreSaleResult>("api/PreSale/CreateNewPreSale?preSaleNumber=" + number + "&saleCategoryId=2&salesmanCode=V01");
            var id = created.Id;
            // The search below uses the renamed number, so finding the pre-sale proves the rename
            // was stored.
            var renamed = Send<GalritecApiResult>("api/PreSale/SavePreSaleNumber?saleId=" + id + "&preSaleNumber=" + number + "B");
            var suspended = Send<GalritecApiResult>("api/PreSale/ChangeState", new PreSaleStateRequest { SaleId = id, SaleState = SaleStateEnum.Suspenso });
            var listed = Send<PreSaleListResult>("api/PreSale/GetPreSaleList", new SearchPreSaleRequest { PreSaleNumber = number + "B" });
            var state = Send<PreSaleStateResult>("api/PreSale/GetSaleState?saleId=" + id);
            // A pre-sale that was never processed has no transaction number.
            var verified = Send<VerifyPreSaleResult>("api/PreSale/VerifyPreSale?preSaleId=" + id);
            var cancelled = Send<GalritecApiResult>("api/PreSale/Cancel?saleId=" + id + "&reason=" + (int)SaleCancelReasonEnum.DesistenciaCliente);

            Assert.True(created.Result, created.Message);
            Assert.Equal(new[] { "VND", "ENC" }, Send<SaleCategoryResult>("api/PreSale/GetSaleCategory").Categories.Select(c => c.Code));
            Assert.Equal(SaleStateEnum.Novo, created.SaleState);
            Assert.Equal("0001", created.StoreCode);
            Assert.True(renamed.Result && suspended.Result && cancelled.Result);
            Assert.Equal(id, listed.PreSales.Single().Id);
            Assert.Equal(SaleStateEnum.Suspenso, state.SaleState);
            Assert.Null(verified.TransactionNumber);
            Assert.Equal(SaleStateEnum.Cancelado, Send<PreSaleResult>("api/PreSale/GetPreSale?preSaleId=" + id).SaleState);
            // A second cancel of a cancelled pre-sale fails.
            Assert.False(Send<GalritecApiResult>("api/PreSale/Cancel?saleId=" + id + "&reason=1").Result);
            // Category 9 is not among the seeded sale categories, so creation fails.
            Assert.False(Send<PreSaleResult>("api/PreSale/CreateNewPreSale?saleCategoryId=9").Result);
        }

        /// <summary>
        /// Tenants 311 to 317 look the customer up through the local loyalty action; an unknown one fails the result of a
        /// pre-sale that exists.
        /// </summary>
        [Theory]
        [InlineData(Documento, 1)]
        [InlineData("11111111111", 0)]
        public void LoyaltyTenantsLookUpTheCustomerOfThePreSale(string document, int customerId)
        {
            // Tenant 311 lies in the range the summary names, so the lookup goes through the local
            // loyalty action.
            Program.TenantId = 311;
            var created = Send<PreSaleResult>("api/PreSale/CreateNewPreSale?customerDocument=" + document);
            var read = Send<PreSaleResult>("api/PreSale/GetPreSale?preSaleId=" + created.Id);

            // The pre-sale is created even for an unknown customer; only Result and Message report
            // the failed lookup.
            Assert.True(created.Id > 0);
            foreach (var presale in new[] { created, read })
            {
                Assert.Equal(customerId, presale.ConsultaCliente.Id);
                Assert.Equal(customerId != 0, presale.Result);
                if (customerId == 0) Assert.Equal("Cliente não econtrado.", presale.Message);
            }
        }

        [Fact]
        public void ItemsQuantitiesDiscountsAndCustomerChangeThePreSale()
        {
            var presale = NewPreSale();
            // Adds TEN001 by its barcode; with getPreSale=true the answer carries both the new
            // item and the updated pre-sale, 179.80 + 299.90 = 479.70.
            var added = Send<AddItemResult>("api/PreSale/AddItem?preSaleId=" + presale.Id + "&sku=7891000000059&qty=1&productType=1&getPreSale=true");
            // The CAM001 line, read before TEN001 was added; its id stays valid for the changes
            // below.
            var item = presale.Items.Single();
            // Three CAM001 at 89.90 give 269.70; adding 299.90 for TEN001 gives 569.60.
            var changed = Send<PreSaleResult>("api/PreSale/ChangeItemQuantity?preSaleId=" + presale.Id + "&saleItemId=" + item.Id + "&qty=3&getPreSale=true");
            // A manual item discount of 19.70 on the 269.70 line leaves 250.00.
            var itemDiscount = Send<SetItemDiscountResult>("api/PreSale/SetItemDiscount", new PreSaleItemDiscountRequest { SaleItemId = item.Id, DiscountType = SaleDiscountTypeEnum.Manual, DiscountValue = 19.70m });
            // 250.00 + 299.90 = 549.90, and 10% of that is 54.99.
            var discount = Send<SetDiscountResult>("api/PreSale/SetDiscount", new PreSaleDiscountRequest { PreSaleId = presale.Id, DiscountType = SaleDiscountTypeEnum.Manual, DiscountPercent = 10 });
            // The document with its punctuation is accepted and resolves to customer 1.
            var customer = Send<GalritecApiResult>("api/PreSale/SetCustomerOnSale", new PreSaleCustomerRequest { SaleId = presale.Id, CustomerDocument = "529.982.247-25" });
            // Cancelling the TEN001 line leaves the 250.00 CAM001 line and the 54.99 discount, so
            // the total is 195.01.
            var cancelled = Send<GalritecApiResult>("api/PreSale/CancelItem?saleItemId=" + added.Item.Id);
            var after = Send<PreSaleResult>("api/PreSale/GetPreSale?preSaleId=" + presale.Id);

            Assert.Equal("7891000000011", item.ProductBarcode);
            Assert.Equal(179.80m, presale.Total);
            Assert.Equal("TEN001", added.Item.ProductCode);
            Assert.Equal(479.70m, added.PreSale.Total);
            Assert.Equal(569.60m, changed.Total);
            Assert.Equal(250.00m, itemDiscount.ItemValue);
            Assert.Equal(54.99m, discount.Discount);
            Assert.True(customer.Result && cancelled.Result);
            Assert.Equal(1, after.CustomerId);
            Assert.Equal(250.00m - 54.99m, after.Total);
            Assert.False(Send<AddItemResult>("api/PreSale/AddItem?preSaleId=" + presale.Id + "&sku=NAOEXISTE&qty=1&productType=1").Result);
            // A three-digit document is rejected.
            Assert.False(Send<GalritecApiResult>("api/PreSale/SetCustomerOnSale", new PreSaleCustomerRequest { SaleId = presale.Id, CustomerDocument = "123" }).Result);
        }

        [Fact]
        public void PaidPreSaleIsProcessedConfirmedAndItsChangeBalanceConfirmed()
        {
            var presale = NewPreSale(document: Documento);
            var troca = new SalePayment { PaymentType = PaymentTypeEnum.Troca, Value = 50 };
            var cash = new SalePayment { PaymentType = PaymentTypeEnum.Dinheiro, Value = 79.80m };
            // 50 in Troca plus 79.80 cash covers the full 129.80 of that step; the next call
            // undoes the cash part.
            var paid = Send<AddPaymentResult>("api/PreSale/AddPayment", new AddPaymentRequest { PreSaleId = presale.Id, Payments = new List<SalePayment> { troca, cash } });
            // Payments[1] is the cash payment, since PaymentNumber follows the order given, 1 then
            // 2.
            var unpaid = Send<PreSaleResult>("api/PreSale/CancelPayment?paymentId=" + paid.Payments[1].Id + "&getPreSale=true");
            // Processing fails here because only the 50 Troca payment is left against 179.80.
            var early = Send<PreSaleSubmitEcommerceResult>("api/PreSale/ProcessaOperacao", new PreSaleSubmitEcommerceRequest { PreSaleId = presale.Id });
            // Redeeming 129.80 in points covers the remaining 179.80 − 50, so the next processing
            // succeeds.
            var points = Send<LoyaltyRedeemPointsResult>("api/PreSale/LoyaltyRedeemPoints", new LoyaltyRedeemPointsRequest { PreSaleId = presale.Id, Points = 129.80m });
            var processed = Send<PreSaleSubmitEcommerceResult>("api/PreSale/ProcessaOperacao", new PreSaleSubmitEcommerceRequest { PreSaleId = presale.Id });
            // ConfirmOperation takes the NSU returned by processing. The confirmed value of 50
            // matches the Troca payment, which also shows as the change balance in the cloud
            // state, keyed by store code and NSU.
            var confirmed = Send<ConfirmOperationResult>("api/PreSale/ConfirmOperation?nsu=" + processed.TransactionNumber + "&saleNumber=123");
            var detail = Send<GetCustomerChangeDetailResult>("api/PreSale/GetCustomerChangeDetail?nsu=" + processed.TransactionNumber + "&preSaleNumber=");

            Assert.True(paid.Result, paid.Message);
            Assert.Equal(new[] { 1, 2 }, paid.Payments.Select(p => (int)p.PaymentNumber));
            Assert.Equal(PaymentTypeEnum.Troca, unpaid.Payments.Single().PaymentType);
            Assert.False(early.Result);
            Assert.Equal(PaymentTypeEnum.PontosFidelidade, points.Payment.PaymentType);
            Assert.True(processed.Result, processed.Message);
            Assert.True(Send<VerifyPreSaleResult>("api/PreSale/VerifyPreSale?preSaleId=" + presale.Id).Confirmed);
            Assert.Equal(50m, confirmed.Value);
            Assert.True(confirmed.Result && string.IsNullOrEmpty(confirmed.Message), confirmed.Message);
            Assert.Equal(50m, (decimal)TestHost.CloudState()["operations"]["0001|" + processed.TransactionNumber]["changeBalance"]["value"]);
            Assert.Equal(50m, detail.Payments.Single().Value);
            Assert.Equal("CAM001", detail.Items.Single().ProductCode);
            // An NSU the cloud never issued cannot be confirmed.
            Assert.False(Send<ConfirmOperationResult>("api/PreSale/ConfirmOperation?nsu=999&saleNumber=1").Result);
        }

        [Fact]
        public void PreSaleGoesToECommerceFromAStoreWithStock()
        {
            // Two units by CAM001's second barcode. The simulation lists only store 0002 as able
            // to supply them, which is why submitting from 0001 is refused.
            var presale = NewPreSale("7891000000028", 2);
            var simulated = Send<PreSaleSimulateEcommerceResult>("api/PreSale/SimulateEcommerce?preSaleId=" + presale.Id);
            var refused = Send<PreSaleSubmitEcommerceResult>("api/PreSale/SubmitEcommerce", new PreSaleSubmitEcommerceRequest { PreSaleId = presale.Id, StoreCode = "0001" });
            var submitted = Send<PreSaleSubmitEcommerceResult>("api/PreSale/SubmitEcommerce", new PreSaleSubmitEcommerceRequest { PreSaleId = presale.Id, StoreCode = "0002" });

            Assert.Equal(new[] { "0002" }, simulated.Stores.Select(s => s.StoreCode));
            Assert.False(refused.Result);
            Assert.True(submitted.Result, submitted.Message);
            // After a successful submission the pre-sale is in the PreVendaIntegrada state.
            Assert.Equal(SaleStateEnum.PreVendaIntegrada, Send<PreSaleStateResult>("api/PreSale/GetSaleState?saleId=" + presale.Id).SaleState);
        }

        [Fact]
        public void TabletPairsWithAFreeTerminalUntilReleased()
        {
            // Terminal 3 is the pre-sale tablet terminal, and pairing it returns terminal code 51.
            var configured = Send<ClienteAppResult>("api/PreSale/ConfigureTerminal?storeTerminalId=3&ip=10.0.0.5&hostname=tablet1&deviceUid=T1");
            // A second device cannot take terminal 3 while T1 holds it.
            var taken = Send<ClienteAppResult>("api/PreSale/ConfigureTerminal?storeTerminalId=3&ip=10.0.0.6&hostname=tablet2&deviceUid=T2");
            var list = Send<StoreTerminalListResult>("api/PreSale/GetStoreTerminalList");
            var released = Send<ClienteAppResult>("api/PreSale/ReleaseTerminal?storeTerminalId=3");

            Assert.Equal("51", configured.TerminalCode);
            Assert.False(taken.Result);
            // Only terminal 3 has a DeviceUid; the list is in terminal order 1, 2, 3.
            Assert.Equal(new[] { null, null, "T1" }, list.StoreTerminals.Select(t => t.DeviceUid));
            Assert.Equal(StoreTerminalTypeEnum.PreVenda, list.StoreTerminals[2].StoreTerminalType);
            Assert.True(released.Result);
            // After release the other device can pair, and the final release leaves terminal 3
            // free again.
            Assert.True(Send<ClienteAppResult>("api/PreSale/ConfigureTerminal?storeTerminalId=3&ip=10.0.0.6&hostname=tablet2&deviceUid=T2").Result);
            Assert.True(Send<ClienteAppResult>("api/PreSale/ReleaseTerminal?storeTerminalId=3").Result);
        }
    }
}
