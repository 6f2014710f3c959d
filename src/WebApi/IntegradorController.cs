/*
 * Exposes a Web API controller through which callers read the current token state, start and
 * finish a tenant operation, and push batches of customer, product, sale and campaign grouping
 * records. Each upload action builds an IntegrationFileGenerator for a fixed byte type and drops
 * records whose key field is blank. It writes each remaining non-empty list into the generator,
 * then hands the generator and the same type to IntegrationFileUploader.SendFiles and returns that
 * result. All service calls go through the static Client.Program.ServiceClient. Most actions catch
 * exceptions and return them as a message on the result instead of letting them propagate.
 */
using System;
using System.Linq;
using System.Web.Http;
using Galritec.Model;
using Galritec.Client;
using Galritec.Client.Model.WebApi;
using Galritec.Client.Framework;


namespace Galritec.WebApi
{
    public class IntegradorController : BaseApiController
    {

        [HttpGet]
        public EnvironmentInfo GetEnvironmentInfo()
        {
            // The token can be null, so every property below reads it with null-conditional access
            // and falls back to a default.
            TokenResult token = Client.Program.ServiceClient.GetTokenResult();
            // With no token, the result carries TenantId 0, a null Username, IsValid false and an
            // ExpirationDate of DateTime.MinValue. IsValid is true only when a token exists, its
            // access_token is non-blank and its Error is blank. For example, a token with
            // access_token "abc" and Error "denied" reports false.
            return new EnvironmentInfo
            {
                TenantId = token?.TenantId ?? 0,
                Username = token?.UserEmail,
                IsValid = (token == null || string.IsNullOrWhiteSpace(token.access_token) || !String.IsNullOrWhiteSpace(token.Error)) ? false : true,
                ExpirationDate = token?.ExpiresDateTime ?? DateTime.MinValue,
            };
        }


        [HttpGet]
        public TokenResult StartTenantOperation(string brandName, string brandType)
        {
            // The result is created before the call so the catch block has an object to write
            // into. On failure the caller gets this fresh TokenResult with only Message set.
            TokenResult result = new TokenResult();

            try
            {
                result = Client.Program.ServiceClient.StartTenantOperation(brandName, brandType);
            }
            catch (Exception ex)
            {
                result.Message = ex.GetCompleteExceptionMessage(false);
            }

            return result;
        }


        [HttpPost]
        public GalritecApiResult UploadCustomer(IntegradorCustomerRequest request)
        {
            // The same type value goes to both the generator and SendFiles, so the two must stay
            // in step if it is changed.
            byte type = 1;

            try
            {
                IntegrationFileGenerator fileGenerator = new IntegrationFileGenerator(type);

                // A null Customer collection gives a null list and is skipped. Blank-named entries
                // are removed, so three customers with one named "  " leave two to write. A null
                // request throws inside the try and comes back as Result false.
                var customerList = request.Customer?.Where(i => !String.IsNullOrWhiteSpace(i.CustomerName))?.ToList();
                if (customerList != null && customerList.Any())
                {
                    // An empty list is never passed on, so no empty file is produced for that
                    // record kind.
                    fileGenerator.CreateFile(customerList);
                }

                // A customer field row is kept only when both Document and Field are non-blank.
                var customerFieldsList = request.CustomerFields?.Where(i => !String.IsNullOrWhiteSpace(i.Document) && !String.IsNullOrWhiteSpace(i.Field))?.ToList();
                if (customerFieldsList != null && customerFieldsList.Any())
                {
                    fileGenerator.CreateFile(customerFieldsList);
                }

                // The third argument is fixed to false here. Only UploadSale forwards a
                // caller-supplied value.
                return IntegrationFileUploader.SendFiles(fileGenerator, type, false);
            }
            catch (Exception ex)
            {
                // Any exception from filtering, file creation or sending ends up here and is
                // reported as Result false with the full exception message.
                return new GalritecApiResult
                {
                    Result = false,
                    Message = ex.GetCompleteExceptionMessage(false)
                };
            }
        }


        [HttpPost]
        public GalritecApiResult UploadProduct(IntegradorProductRequest request)
        {
            // Product uploads use type 2 for both generation and sending.
            byte type = 2;

            try
            {
                IntegrationFileGenerator fileGenerator = new IntegrationFileGenerator(type);

                // Products, barcodes and the five category levels are each filtered by their own
                // code field, and each non-empty list is written in the order shown.
                var productList = request.Product?.Where(i => !String.IsNullOrWhiteSpace(i.Code))?.ToList();
                if (productList != null && productList.Any())
                {
                    fileGenerator.CreateFile(productList);
                }

                var barcodeList = request.Barcode?.Where(i => !String.IsNullOrWhiteSpace(i.ProductBarcode))?.ToList();
                if (barcodeList != null && barcodeList.Any())
                {
                    fileGenerator.CreateFile(barcodeList);
                }

                var category1List = request.Category1?.Where(i => !String.IsNullOrWhiteSpace(i.Code))?.ToList();
                if (category1List != null && category1List.Any())
                {
                    fileGenerator.CreateFile(category1List);
                }

                var category2List = request.Category2?.Where(i => !String.IsNullOrWhiteSpace(i.Code))?.ToList();
                if (category2List != null && category2List.Any())
                {
                    fileGenerator.CreateFile(category2List);
                }

                var category3List = request.Category3?.Where(i => !String.IsNullOrWhiteSpace(i.Code))?.ToList();
                if (category3List != null && category3List.Any())
                {
                    fileGenerator.CreateFile(category3List);
                }

                var category4List = request.Category4?.Where(i => !String.IsNullOrWhiteSpace(i.Code))?.ToList();
                if (category4List != null && category4List.Any())
                {
                    fileGenerator.CreateFile(category4List);
                }

                var category5List = request.Category5?.Where(i => !String.IsNullOrWhiteSpace(i.Code))?.ToList();
                if (category5List != null && category5List.Any())
                {
                    fileGenerator.CreateFile(category5List);
                }

                // Inventory rows are kept by ProductCode, while the store, store terminal and
                // salesman lists below are all kept by StoreCode.
                var inventoryList = request.ProductInventory?.Where(i => !String.IsNullOrWhiteSpace(i.ProductCode))?.ToList();
                if (inventoryList != null && inventoryList.Any())
                {
                    fileGenerator.CreateFile(inventoryList);
                }

                var storeList = request.Store?.Where(i => !String.IsNullOrWhiteSpace(i.StoreCode))?.ToList();
                if (storeList != null && storeList.Any())
                {
                    fileGenerator.CreateFile(storeList);
                }

                var storeTerminalList = request.StoreTerminal?.Where(i => !String.IsNullOrWhiteSpace(i.StoreCode))?.ToList();
                if (storeTerminalList != null && storeTerminalList.Any())
                {
                    fileGenerator.CreateFile(storeTerminalList);
                }

                var salesmanList = request.Salesman?.Where(i => !String.IsNullOrWhiteSpace(i.StoreCode))?.ToList();
                if (salesmanList != null && salesmanList.Any())
                {
                    fileGenerator.CreateFile(salesmanList);
                }

                return IntegrationFileUploader.SendFiles(fileGenerator, type, false);
            }
            catch (Exception ex)
            {
                return new GalritecApiResult
                {
                    Result = false,
                    Message = ex.GetCompleteExceptionMessage(false)
                };
            }
        }


        [HttpPost]
        public GalritecApiResult UploadSale(IntegradorSaleRequest request, bool updateSalePoints = false)
        {
            // updateSalePoints defaults to false when the query omits it and is forwarded
            // unchanged to SendFiles.
            byte type = 3;

            try
            {
                IntegrationFileGenerator fileGenerator = new IntegrationFileGenerator(type);

                // Sale categories are filtered by Code. The sale header, item, payment and item
                // salesman lists below are each filtered by a non-blank SaleNumber.
                var saleCategoryList = request.SaleCategory?.Where(i => !String.IsNullOrWhiteSpace(i.Code))?.ToList();
                if (saleCategoryList != null && saleCategoryList.Any())
                {
                    fileGenerator.CreateFile(saleCategoryList);
                }

                var saleList = request.Sale?.Where(i => !String.IsNullOrWhiteSpace(i.SaleNumber))?.ToList();
                if (saleList != null && saleList.Any())
                {
                    fileGenerator.CreateFile(saleList);
                }

                var saleItemList = request.SaleItem?.Where(i => !String.IsNullOrWhiteSpace(i.SaleNumber))?.ToList();
                if (saleItemList != null && saleItemList.Any())
                {
                    fileGenerator.CreateFile(saleItemList);
                }

                var salePaymentList = request.SalePayment?.Where(i => !String.IsNullOrWhiteSpace(i.SaleNumber))?.ToList();
                if (salePaymentList != null && salePaymentList.Any())
                {
                    fileGenerator.CreateFile(salePaymentList);
                }

                var saleItemSalesmanList = request.SaleItemSalesman?.Where(i => !String.IsNullOrWhiteSpace(i.SaleNumber))?.ToList();
                if (saleItemSalesmanList != null && saleItemSalesmanList.Any())
                {
                    fileGenerator.CreateFile(saleItemSalesmanList);
                }

                return IntegrationFileUploader.SendFiles(fileGenerator, type, updateSalePoints);
            }
            catch (Exception ex)
            {
                return new GalritecApiResult
                {
                    Result = false,
                    Message = ex.GetCompleteExceptionMessage(false)
                };
            }
        }


        [HttpPost]
        public GalritecApiResult UploadCampaignGrouping(IntegradorCampaignGroupingRequest request)
        {
            // Campaign grouping uses type 13. Groupings are kept by Description and grouping items
            // by ItemCode.
            byte type = 13;

            try
            {
                IntegrationFileGenerator fileGenerator = new IntegrationFileGenerator(type);

                var groupingList = request.Grouping?.Where(i => !String.IsNullOrWhiteSpace(i.Description))?.ToList();
                if (groupingList != null && groupingList.Any())
                {
                    fileGenerator.CreateFile(groupingList);
                }

                var groupingItemList = request.GroupingItem?.Where(i => !String.IsNullOrWhiteSpace(i.ItemCode))?.ToList();
                if (groupingItemList != null && groupingItemList.Any())
                {
                    fileGenerator.CreateFile(groupingItemList);
                }

                return IntegrationFileUploader.SendFiles(fileGenerator, type, false);
            }
            catch (Exception ex)
            {
                return new GalritecApiResult
                {
                    Result = false,
                    Message = ex.GetCompleteExceptionMessage(false)
                };
            }
        }


        [HttpPost]
        public GalritecApiResult UploadInventory()
        {
            // Takes no input and returns a successful result with an empty message on every call;
            // no generator is created and nothing is sent.
            return new GalritecApiResult
            {
                Result = true,
                Message = ""
            };
        }


        [HttpGet]
        public GalritecApiResult FinishTenantOperation()
        {
            // This starts as a success result and is replaced by whatever the service returns when
            // the call completes.
            GalritecApiResult result = new GalritecApiResult
            {
                Result = true,
                Message = ""
            };

            try
            {
                result = Client.Program.ServiceClient.FinishTenantOperation();
            }
            catch (Exception ex)
            {
                // On an exception the default object is kept and switched to failure with the full
                // exception message.
                result.Result = false;
                result.Message = ex.GetCompleteExceptionMessage(false);
            }

            return result;
        }


        [HttpGet]
        public DateTime GetStartTimeClient(byte type, DateTime? dateSync = null)
        {
            // Forwards the type, the client id from Client.Program.ClientInfo and dateSync, which
            // is null when omitted. Unlike the other actions, exceptions here are not caught.
            return Client.Program.ServiceClient.GetStartTimeClient(type, Client.Program.ClientInfo.ClientId, dateSync);
        }

    }

}
