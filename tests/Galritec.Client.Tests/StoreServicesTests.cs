/*
 * Drives the gift list, customer, tailoring, phone credit, VcMais and ecommerce routes through the
 * local API, with `Get`, `Post`, `NewDocument` and `Maria` taken from `LocalApiTest`. Most tests
 * first check a refusal and its message, then the accepted path and its follow-up lookups. The
 * offline tests switch the client offline and check the store services fail with the
 * unavailability message, while the zip lookup still reaches the cloud.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Galritec.Model;
using Xunit;

namespace Galritec.Client.Tests
{
    public class StoreServicesTests : LocalApiTest
    {
        [Fact]
        public void GiftListIsFoundByItsOwnerDateAndNameAndKeepsItsMembersAndItems()
        {
            var owner = NewDocument();
            var date = DateTime.Today.AddMonths(6);
            // An event date in the past, here yesterday, is refused.
            Assert.False(Post<CreateGiftListResult>("api/GiftList/CreateGiftList", new CreateGiftListRequest { Name = "Cha", EventDate = DateTime.Today.AddDays(-1) }).Result);
            var id = Post<CreateGiftListResult>("api/GiftList/CreateGiftList", new CreateGiftListRequest { Name = "Casamento Ana e Leo", GiftListType = GiftListTypeEnum.ListaCasamento,
                EventDate = date, EventLocation = "Salao Azul", EventCity = "Campinas", CustomerDocument = owner, CustomerEmail = owner + "@exemplo.test" }).GiftListId;
            var members = Post<MemberResult>("api/GiftList/GiftListMemberInsertUpdate", new[] { new GiftListMemberDTO { GiftListId = id, Name = "Ana" }, new GiftListMemberDTO { GiftListId = id, Name = "Leo" } }).Members;
            // Removing Leo leaves Ana as the only member that each lookup below must show.
            Assert.True(Get<GalritecApiResult>("api/GiftList/RemoveMemberList?GiftListMemberId=" + members[1].GiftListMemberId + "&GiftListId=" + id).Result);

            // The event date is written dd/MM/yyyy for `GiftListGetByDateEvent` and yyyy-MM-dd for
            // `SearchGiftList`. The search uses lower-case parts of the name and city, so matching
            // must ignore case and accept partial text.
            foreach (var url in new[] { "GetGiftList?giftListId=" + id, "GetGiftListByClientCpf?clienteCpf=" + owner, "GiftListGetByClientEmail?clienteEmail=" + owner + "@exemplo.test",
                "GiftListGetByClientCpfOrEmail?customerEmail=&customerDocument=" + owner, "GiftListGetByDateEvent?dataEvento=" + date.ToString("dd/MM/yyyy"),
                "SearchGiftList?name=ana e leo&eventLocation=&eventCity=campinas&eventDate=" + date.ToString("yyyy-MM-dd") })
                Assert.Equal(new[] { "Ana" }, Get<GetGiftListResult>("api/GiftList/" + url).GiftLists.Single(g => g.GiftListId == id).Members.Select(m => m.Name));

            // {0} is the action, {1} the SKU and {2} the quantity; `orderId` is sent empty.
            var list = "api/GiftList/{0}?giftListId=" + id + "&sku={1}&qty={2}&orderId=";
            foreach (var change in new[] { "AddItemGiftList CAM001 2", "AddItemGiftList TEN001 1", "RemoveItemGiftList TEN001 1", "SetSkuPurchased CAM001 1" })
                Assert.True(Get<GalritecApiResult>(string.Format(list, change.Split(' '))).Result, change);
            // After 2 units added and 1 marked purchased, only 1 is left to buy, so marking 2 is
            // refused.
            Assert.Equal("A lista tem só 1 unidade(s) do SKU CAM001 por comprar.", Get<GalritecApiResult>(string.Format(list, "SetSkuPurchased", "CAM001", 2)).Message);
            var item = Get<GetSkuListResult>("api/GiftList/GetSkuList?giftListId=" + id).Items.Single();
            // TEN001 was added and then removed, so `Single` also proves it left the list.
            Assert.Equal(("CAM001", 2m, 1m), (item.Sku, item.Quantity, item.PurchasedQuantity));
        }

        [Fact]
        public void CustomerRecordIsAddedOnceThenChangedWithItsAddress()
        {
            var document = NewDocument();
            var request = new CreateCustomerRequest { Document = document, Email = document + "@exemplo.test", FirstName = "Joao", LastName = "Lima" };
            var id = Post<AddCustomerResult>("api/GiftList/AddCustomer", request).CustomerId;
            // Adding the same customer again is refused with a message naming the document.
            Assert.Equal("Cliente " + document + " já cadastrado.", Post<AddCustomerResult>("api/GiftList/AddCustomer", request).Message);

            // Found by email alone, with the document empty.
            var customer = Get<GetCustomerByDocumentResult>("api/GiftList/GetCustomerByDocument?customerDocument=&customerEmail=" + request.Email).Customer;
            customer.LastName = "Lima Neto";
            Assert.True(Post<GalritecApiResult>("api/GiftList/ModifyCustomer", customer).Result);
            // `profileUserId` takes the `CustomerId` returned on creation.
            Assert.Equal("Lima Neto", Get<GetCustomerByDocumentResult>("api/GiftList/GetCustomerByDocument?customerDocument=&customerEmail=&profileUserId=" + id).Customer.LastName);

            Assert.True(Post<GalritecApiResult>("api/GiftList/AddCustomerAddress", new VtexAddress { CustomerId = id, ZipCode = "20040002", Number = "5" }).Result);
            var address = Get<CustomerAddressVtexResult>("api/GiftList/GetCustomerAddress?vtexId=&customerDocument=" + document).Addresses.Single();
            address.Number = "6";
            Assert.True(Post<GalritecApiResult>("api/GiftList/ModifyCustomerAddress", address).Result);
            // The same address is read back by `vtexId`, which here is the customer id.
            Assert.Equal("6", Get<CustomerAddressVtexResult>("api/GiftList/GetCustomerAddress?customerDocument=&vtexId=" + id).Addresses.Single().Number);

            var products = Post<ProductResult>("api/GiftList/GetProducts", new GiftListItemSkuList { Skus = new List<string> { "TEN001", "CAM001" } }).Products;
            // Descriptions do not come back in the requested order (TEN001 first), so this pins
            // the order the service returns.
            Assert.Equal(new[] { "Camisa polo azul", "Tenis corrida" }, products.Select(p => p.Description));
        }

        [Fact]
        public void TailoringOrderIsPricedConfirmedMovedForwardAndCancelled()
        {
            var cut = Get<GetTailoringProductResult>("api/Tailoring/GetTailoringProduct").Products.First();
            var services = Get<GetTailoringServiceResult>("api/Tailoring/GetTailoringService").Services;
            var order = Post<AddTailoringOrderResult>("api/Tailoring/AddTailoringOrder",
                new AddTailoringOrderRequest { StoreCode = "0001", CustomerDocument = Maria, ProductCode = cut.Code, ServiceCodes = services.Select(s => s.Code).ToList() });
            // The order total is the product's value plus all selected services.
            Assert.Equal(cut.Value + services.Sum(s => s.Value), order.TotalValue);

            Func<TailoringOrderStatusEnum, SetTailoringOrderStatusResult> move = status => Post<SetTailoringOrderStatusResult>("api/Tailoring/SetTailoringOrderStatus",
                new SetTailoringOrderStatusRequest { OrderNumber = order.OrderNumber, Status = status });
            Assert.True(Get<ConfirmTailoringOrderResult>("api/Tailoring/ConfirmTailoringOrder?confirm=true&orderNumber=" + order.OrderNumber).Result);
            Assert.True(move(TailoringOrderStatusEnum.EmExecucao).Result);
            // The message gives `EmExecucao` as 5 and `ColetadaPeloPrestador` as 3; moving back
            // from 5 to 3 is refused.
            Assert.Equal("O pedido " + order.OrderNumber + " não pode ir do status 5 para 3.", move(TailoringOrderStatusEnum.ColetadaPeloPrestador).Message);
            Assert.True(Get<CancelTailoringOrderResult>("api/Tailoring/CancelTailoringOrder?orderNumber=" + order.OrderNumber).Result);
            // After cancellation, any status change answers that the order is cancelled.
            Assert.Equal("Pedido " + order.OrderNumber + " cancelado.", move(TailoringOrderStatusEnum.Concluida).Message);
        }

        [Fact]
        public void PhoneCreditOfAnOperatorOfTheStoresStateIsConfirmedOnce()
        {
            // Without `state` only the store's own operators are listed; with `state=RJ`, VERDE is
            // added.
            Assert.Equal(new[] { "AZUL" }, Get<GetPhoneOperatorResult>("api/Service/GetPhoneOperator?storeCode=0001").Operators.Select(o => o.Code));
            Assert.Equal(new[] { "AZUL", "VERDE" }, Get<GetPhoneOperatorResult>("api/Service/GetPhoneOperator?storeCode=0001&state=RJ").Operators.Select(o => o.Code));
            var product = Get<GetOperatorProductResult>("api/Service/GetOperatorProduct?operatorCode=AZUL").Products.Last();

            var request = new RequestPhoneCreditRequest { StoreCode = "0001", OperatorCode = "AZUL", ProductCode = product.Code, PhoneNumber = "98765-4321" };
            // A number without an area code is refused before any credit is created.
            Assert.Equal("Telefone inválido: informe DDD e número.", Post<RequestPhoneCreditResult>("api/Service/RequestPhoneCredit", request).Message);
            request.PhoneNumber = "(11) 98765-4321";
            var confirm = "api/Service/ConfirmPhoneCredit?confirm=true&creditId=" + Post<RequestPhoneCreditResult>("api/Service/RequestPhoneCredit", request).CreditId;
            // The receipt writes the value with a dot.
            Assert.Contains("Valor: R$ 50.00", Get<ConfirmPhoneCreditResult>(confirm).Receipt);
            // A second confirmation of the same credit is refused.
            Assert.EndsWith("já confirmada.", Get<ConfirmPhoneCreditResult>(confirm).Message);
        }

        /// <summary>
        /// The total of the status query goes to the cloud with a dot whatever the machine's culture.
        /// </summary>
        [Theory]
        [InlineData("en-US")]
        [InlineData("pt-BR")]
        public void VcMaisPaymentIsPolledUntilTheCustomerApprovesThenConfirmed(string culture)
        {
            var previous = CultureInfo.DefaultThreadCurrentCulture;
            // The default culture reaches threads started afterwards, such as the ones serving the
            // request, and the current thread's culture covers this one.
            CultureInfo.DefaultThreadCurrentCulture = Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
            try
            {
                var request = new VcMaisStartPaymentRequest { Document = Maria, StoreCode = "0001", PaymentValue = 100m, Items = new[] {
                    new VcMaisStartPaymentItem { ProductCode = "CAM001", Quantity = 2, Price = 45.25m }, new VcMaisStartPaymentItem { ProductCode = "TEN001", Quantity = 1, Price = 30m } } };
                // 2 × 45.25 + 30 = 120.50, which does not match 100, so the start is refused.
                Assert.Equal("O valor do pagamento não confere com os itens.", Post<VcMaisStartPaymentResult>("api/VcMais/StartPayment", request).Message);
                request.PaymentValue = 120.5m;
                var payment = Post<VcMaisStartPaymentResult>("api/VcMais/StartPayment", request).PaymentId;

                // `totalValue` is written with a dot in the URL whatever the culture.
                var status = "api/VcMais/PaymentStatus?storeCode=0001&totalValue=120.5&paymentId=" + payment;
                // The first poll is still pending; the next one is approved.
                Assert.True(Get<VcMaisPaymentStatusResult>(status).Pending);
                var approved = Get<VcMaisPaymentStatusResult>(status);
                Assert.True(approved.Finished, approved.Message);
                Assert.Equal(3, approved.Installments);
                Assert.True(Get<VcMaisConfirmPaymentResult>("api/VcMais/ConfirmPayment?paymentId=" + payment).Result);
                // A confirmed payment can no longer be cancelled.
                Assert.False(Get<VcMaisConfirmPaymentResult>("api/VcMais/CancelPayment?paymentId=" + payment).Result);
            }
            finally
            {
                CultureInfo.DefaultThreadCurrentCulture = previous;
                Thread.CurrentThread.CurrentCulture = previous ?? CultureInfo.InvariantCulture;
            }
        }

        [Theory]
        [InlineData("api/OmniCluster/QueryOmniCluster?storeCode=0001&orderNumber=OC000001")]
        [InlineData("api/Oficina/QueryEcommerce?orderId=OF1001")]
        [InlineData("api/GiftList/GetGiftList?giftListId=1")]
        [InlineData("api/Tailoring/GetTailoringProduct")]
        [InlineData("api/Service/GetOperatorProduct?operatorCode=AZUL")]
        [InlineData("api/VcMais/ConfirmPayment?paymentId=p1")]
        public void OfflineTheStoreServicesAnswerWithoutTheCloud(string url)
        {
            // `Program` state is shared; the base class is expected to restore it.
            Program.SetClientOffline();

            var result = Get<GalritecApiResult>(url);

            Assert.False(result.Result);
            // The same unavailability text that `GetErrorResult` gives for an exception.
            Assert.StartsWith("A comunicação com o Beltaro Reshop está indisponível.", result.Message);
        }

        [Fact]
        public void OfflineTheEcommerceRoutesStillAskTheCloud()
        {
            Program.SetClientOffline();

            // Even offline, the zip lookup is answered by the cloud.
            Assert.Equal("RJ", Get<QueryZipAddressResult>("api/Ecommerce/QueryZipAddress?zipCode=20040002").Addresses.Single().State);
        }
    }
}
