/*
 * Drives the local API through TestHost.Api and checks its answers against the seeded cloud data.
 * It covers the daily discount balance and voucher value, optional campaign enrolment, coupon
 * reservation and the reserve, confirm and cancel cycle of store credit. The constructor starts
 * the cloud and program for each test, and Dispose sets the client back online. Send comes from
 * FidelidadeTests, and PostEmpty posts an empty body to reach the invalid-request message.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Galritec.Model;
using Galritec.Model.Loyalty;
using Newtonsoft.Json;
using Xunit;
using static Galritec.Client.Tests.FidelidadeTests;

namespace Galritec.Client.Tests
{
    /// <summary>
    /// Balances and vouchers (job 7), campaign eligibility and enrolment (job 8), coupons (job 9) and store credit (job 10)
    /// through the local API and the cloud stand-in. Seed: campaign 1 for everyone (two coupons), campaign 2 optional and
    /// shown in the app; customer 52998224725 has 150.00 of store credit, vouchers of 80.00 in store 0001 and a daily
    /// discount limit of 100.00.
    /// </summary>
    public class CampaignCreditTests : System.IDisposable
    {
        public CampaignCreditTests()
        {
            TestHost.StartCloud();
            TestHost.StartProgram();
        }

        public void Dispose()
        {
            // Restoring the online state after every test keeps a test that goes offline from
            // affecting the next.
            Program.SetClientOnline();
        }

        private static T PostEmpty<T>(string url)
        {
            // An empty JSON body reaches the endpoint as a null request, which the tests expect to
            // be answered with "Requisição inválida.".
            using (var api = TestHost.Api())
                return JsonConvert.DeserializeObject<T>(api.PostAsync(url, new StringContent("", System.Text.Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void VoucherValueAndDailyDiscountBalanceOfTheCustomer()
        {
            const string balance = "api/Campaign/GetCustomerDailyDiscountBalance?document=";
            var before = Send<CustomerDailyBalanceResult>(balance + Documento);
            var presale = PreSaleTests.NewPreSale(document: Documento);
            // A discount of 10 on a pre-sale for this customer must lower today's balance by
            // exactly 10.
            Send<SetDiscountResult>("api/PreSale/SetDiscount", new PreSaleDiscountRequest { PreSaleId = presale.Id, DiscountValue = 10 });
            var after = Send<CustomerDailyBalanceResult>(balance + Documento);

            Assert.Equal(80m, Send<QueryVoucherValueResult>("api/ExchangeVoucher/QueryVoucherValue?storeCode=0001&customerDocument=" + Documento).Value);
            Assert.Equal(System.DateTime.Today, after.Date);
            Assert.Equal(before.Balance - 10, after.Balance);
            // A date with no discounts returns the full daily limit of 100.00.
            Assert.Equal(100m, Send<CustomerDailyBalanceResult>(balance + Documento + "&date=2024-01-02").Balance);
            // An unknown document and an empty one both fail.
            Assert.False(Send<CustomerDailyBalanceResult>(balance + "00000000000").Result);
            Assert.False(Send<QueryVoucherValueResult>("api/ExchangeVoucher/QueryVoucherValue?storeCode=0001&customerDocument=").Result);
        }

        [Fact]
        public void CustomerJoinsAnOptionalCampaignAndBecomesEligible()
        {
            const string document = "11144477735";
            var available = Send<AvailableCampaignResult>("api/MobileApp/AvailableCampaignToCustomer?document=" + document);
            // Campaign 1 already covers everyone, so adding the customer to it is refused.
            var refused = Send<AddCustomerToCampaignRuleResult>("api/Campaign/AddCustomerToCampaignRuleList", new AddCustomerToCampaignRulesRequest { Document = document, CampaignIds = new List<int> { 1 } });
            var before = Send<List<GalritecDocumentEligibleCampaign>>("api/MobileApp/CustomerEligibleCampaign?document=" + document);
            var joined = Send<AddCustomerToCampaignRuleResult>("api/Campaign/AddCustomerToCampaignRuleList", new AddCustomerToCampaignRulesRequest { Document = document, CampaignIds = new List<int> { 2 } });
            var after = Send<List<GalritecDocumentEligibleCampaign>>("api/MobileApp/CustomerEligibleCampaign?document=" + document);
            // Only campaign 2 is shown in the app, so it alone comes back.
            var inApp = Send<GetActiveCampaignsResult>("api/Campaign/GetActiveCampaigns", new GetActiveCampaignsRequest { OnlyShowInApp = true, Document = document });

            Assert.Equal(2, available.Campaigns.Single().Id);
            Assert.False(refused.Result);
            Assert.Equal(new[] { 1 }, before.Select(c => c.CampaignId));
            Assert.True(joined.Result, joined.Message);
            Assert.Equal(new[] { 1, 2 }, after.Select(c => c.CampaignId));
            Assert.Empty(Send<AvailableCampaignResult>("api/MobileApp/AvailableCampaignToCustomer?document=" + document).Campaigns);
            Assert.Equal("Calcados 20 reais", inApp.Campaigns.Single().Name);
            // Rows = 1 limits the page, but TotalRows still counts both campaigns.
            Assert.Equal(2, Send<GetActiveCampaignsResult>("api/Campaign/GetActiveCampaigns", new GetActiveCampaignsRequest { Rows = 1 }).TotalRows);
            Assert.Equal("Requisição inválida.", PostEmpty<GetActiveCampaignsResult>("api/Campaign/GetActiveCampaigns").Message);
        }

        [Fact]
        public void CouponIsReservedOncePerCustomerUntilNoneIsLeft()
        {
            var first = Send<CuponIxmetotionResult>("api/Coupon/GetAndReserve", new CouponIxmetotionRequest { CampaignId = 1, Document = "11111111111" });
            var again = Send<CuponIxmetotionResult>("api/Coupon/GetAndReserve", new CouponIxmetotionRequest { CampaignId = 1, Document = "11111111111" });
            var second = Send<CuponIxmetotionResult>("api/Coupon/GetAndReserve", new CouponIxmetotionRequest { CampaignId = 1, Document = "22222222222" });
            // The same customer twice gets the same coupon, and with two coupons seeded the third
            // customer finds none left.
            var none = Send<CuponIxmetotionResult>("api/Coupon/GetAndReserve", new CouponIxmetotionRequest { CampaignId = 1, Document = "33333333333" });

            Assert.True(first.Result, first.Message);
            Assert.Equal(first.Coupon, again.Coupon);
            Assert.NotEqual(first.Coupon, second.Coupon);
            Assert.NotNull(second.ReservedAt);
            Assert.False(none.Result);
            Assert.Equal("Requisição inválida.", PostEmpty<CuponIxmetotionResult>("api/Coupon/GetAndReserve").Message);
        }

        [Fact]
        public void CreditTransactionReservesThenSpendsOrGivesBackTheCredit()
        {
            const string balance = "api/Credit/GetCreditBalance?storeCode=0001&customerDocument=" + Documento;
            var before = Send<GetBalanceResult>(balance);
            var started = Send<CreditTransactionResult>("api/Credit/StartCreditTransaction", new CreditTransactionRequest { CustomerDocument = Documento, StoreCode = "0001", Value = 20 });
            var reserved = Send<GetBalanceResult>(balance);
            // The confirmation token is read from the cloud state, and a token with an extra
            // prefix must be refused.
            var token = (string)TestHost.CloudState()["creditTransactions"][started.TransactionNumber]["token"];
            var wrong = Send<GalritecApiResult>("api/Credit/ConfirmCreditTransaction", new ConfirmCreditTransactionRequest { TransactionNumber = started.TransactionNumber, Token = "x" + token });
            var confirmed = Send<GalritecApiResult>("api/Credit/ConfirmCreditTransaction", new ConfirmCreditTransactionRequest { TransactionNumber = started.TransactionNumber, Token = token });
            var spent = Send<GetBalanceResult>(balance);
            var cancelled = Send<GalritecApiResult>("api/Credit/CancelCreditTransaction", new CancelCreditTransactionRequest { TransactionNumber = started.TransactionNumber });

            Assert.True(started.Result, started.Message);
            // Starting raises the reserved value by 20, confirming takes 20 off the balance and
            // cancelling after confirmation gives it back.
            Assert.Equal(before.ReservedValue + 20, reserved.ReservedValue);
            Assert.False(wrong.Result);
            Assert.True(confirmed.Result, confirmed.Message);
            Assert.Equal(before.BalanceValue - 20, spent.BalanceValue);
            Assert.True(cancelled.Result);
            Assert.Equal(before.BalanceValue, Send<GetBalanceResult>(balance).BalanceValue);
            // With no store code and a value above the 150.00 of credit, the start must fail.
            Assert.False(Send<CreditTransactionResult>("api/Credit/StartCreditTransaction", new CreditTransactionRequest { CustomerDocument = Documento, Value = 1000 }).Result);
        }
    }
}
