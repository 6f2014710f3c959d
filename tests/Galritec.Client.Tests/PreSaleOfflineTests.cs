/*
 * Checks the offline answers of the local API. With the client marked offline, each listed action
 * must answer with a failed result and the unavailable-communication message, and the mobile app
 * actions with an empty list or a short offline text. xUnit builds a new instance per test, so the
 * constructor starts the cloud and program and switches offline before every case, and Dispose
 * switches back online after it. The cloud keeps running throughout, so the failures can only come
 * from the offline flag.
 */
using System.Collections.Generic;
using Galritec.Model;
using Xunit;
using static Galritec.Client.Tests.FidelidadeTests;

namespace Galritec.Client.Tests
{
    /// <summary>
    /// The offline answers of the pre-sale, product, campaign, coupon, credit, voucher and mobile app actions: no call to
    /// the cloud, an error result (the mobile app: an empty list, or "client offline").
    /// </summary>
    public class PreSaleOfflineTests : System.IDisposable
    {
        public PreSaleOfflineTests()
        {
            TestHost.StartCloud();
            TestHost.StartProgram();
            Program.SetClientOffline();
        }

        public void Dispose()
        {
            Program.SetClientOnline();
        }

        [Theory]
        [InlineData("api/PreSale/CreateNewPreSale")]
        [InlineData("api/PreSale/AddItem?preSaleId=1&sku=CAM001&qty=1&productType=1")]
        [InlineData("api/PreSale/ConfirmOperation?nsu=1&saleNumber=1")]
        [InlineData("api/PreSale/GetStoreTerminalList")]
        [InlineData("api/Product/GetProduct?code=CAM001")]
        [InlineData("api/Product/GetProductInventory?barcodeId=1&storeId=1")]
        [InlineData("api/Campaign/GetCustomerDailyDiscountBalance?document=1")]
        [InlineData("api/ExchangeVoucher/QueryVoucherValue?storeCode=0001&customerDocument=1")]
        [InlineData("api/Credit/GetCreditBalance?storeCode=0001&customerDocument=1")]
        public void GetActionsAnswerTheOfflineError(string url)
        {
            // Query values such as id 1 need not name real records, because the offline answer is
            // expected either way.
            var result = Send<GalritecApiResult>(url);

            Assert.False(result.Result);
            Assert.StartsWith("A comunicação com o Beltaro Reshop está indisponível.", result.Message);
        }

        [Theory]
        [InlineData("api/PreSale/AddPayment")]
        [InlineData("api/Campaign/GetActiveCampaigns")]
        [InlineData("api/Coupon/GetAndReserve")]
        [InlineData("api/Credit/StartCreditTransaction")]
        public void PostActionsAnswerTheOfflineErrorBeforeLookingAtTheBody(string url)
        {
            // The body is an empty object with no fields set; the same offline answer is expected
            // as long as the offline check runs before the body is read.
            var result = Send<GalritecApiResult>(url, new object());

            Assert.False(result.Result);
            Assert.StartsWith("A comunicação com o Beltaro Reshop está indisponível.", result.Message);
        }

        [Fact]
        public void MobileAppAnswersAnEmptyListOrClientOffline()
        {
            // One mobile action returns a bare empty list; the other returns a result whose
            // Message is the lower-case offline text, not the shared offline error.
            Assert.Empty(Send<List<GalritecDocumentEligibleCampaign>>("api/MobileApp/CustomerEligibleCampaign?document=" + Documento));
            Assert.Equal("client offline", Send<AvailableCampaignResult>("api/MobileApp/AvailableCampaignToCustomer?document=" + Documento).Message);
        }
    }
}
