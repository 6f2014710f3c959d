/*
 * Tests for the local Integrador API and the CSV generator behind bulk uploads. The upload tests
 * go through TestHost.Api with the Get and Post helpers of ClientTests, then read back what landed
 * in the blob emulator: a password-protected zip named after Program.LoadId that holds the CSV
 * file. The tenant test checks that a token from StartTenantOperation replaces the environment's
 * tenant until FinishTenantOperation. The last test runs IntegrationFileGenerator directly and
 * checks its quoting, escaping, date, number and boolean formats column by column.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using Galritec.Client.Framework;
using Galritec.Client.Model.WebApi;
using Galritec.Model;
using Ionic.Zip;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using Xunit;
using static Galritec.Client.Tests.ClientTests;

namespace Galritec.Client.Tests
{
    /// <summary>
    /// Bulk integration upload (job 31): CSV files, a password zip, the blob in the emulator and the upload calls.
    /// </summary>
    public class IntegradorTests
    {
        /// <summary>
        /// Downloads the whole block blob into memory using the development storage account
        /// credentials, which the emulator accepts.
        /// </summary>
        private static byte[] Blob(Uri endpoint, string container, string name)
        {
            var client = new CloudBlobClient(endpoint, CloudStorageAccount.DevelopmentStorageAccount.Credentials);
            using (var stream = new MemoryStream())
            {
                client.GetContainerReference(container).GetBlockBlobReference(name).DownloadToStream(stream);
                return stream.ToArray();
            }
        }

        [Fact]
        public void UploadCustomerPutsAZipWithTheNamedCustomersIntoTheEmulator()
        {
            var endpoint = TestHost.StartBlob();
            TestHost.StartCloud();
            TestHost.StartProgram();
            var request = new IntegradorCustomerRequest();
            request.Customer.Add(new IntegradorCustomerRequestItem { CustomerDocument = "52998224725", CustomerName = "Ana Souza" });
            request.Customer.Add(new IntegradorCustomerRequestItem { CustomerDocument = "11144477735", CustomerName = "Bruno Lima", Gender = 1 });
            // A name made of one space: the assertions expect three CSV lines, a header plus two
            // rows, so this customer is not written.
            request.Customer.Add(new IntegradorCustomerRequestItem { CustomerDocument = "39053344705", CustomerName = " " });

            using (var api = TestHost.Api())
            {
                // GetStartTimeClient for type 1 is read before and after the upload. Before, it
                // gives a fixed far-future value; after, its date is today.
                var before = Get<DateTime>(api, "api/Integrador/GetStartTimeClient?type=1");
                var result = Post<GalritecApiResult>(api, "api/Integrador/UploadCustomer", request);
                var after = Get<DateTime>(api, "api/Integrador/GetStartTimeClient?type=1");

                Assert.True(result.Result);
                Assert.Equal(new DateTime(2050, 1, 1), before);
                Assert.Equal(DateTime.Today, after.Date);
                // The blob name pads LoadId to nine digits, so LoadId 42 gives
                // uploadfile-000000042.zip.
                using (var zip = ZipFile.Read(new MemoryStream(Blob(endpoint, "integration", $"uploadfile-{Program.LoadId:000000000}.zip"))))
                using (var reader = new StreamReader(zip["Customer.csv"].OpenReader("<ZIP_PASSWORD>")))
                {
                    // Only the customer file is expected, since no other list of the request was
                    // filled.
                    Assert.Equal(new[] { "Customer.csv" }, zip.EntryFileNames.ToArray());
                    // Splitting on NewLine with RemoveEmptyEntries drops a trailing blank line, so
                    // the count is the header plus the data rows.
                    var lines = reader.ReadToEnd().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                    Assert.Equal(3, lines.Length);
                    // Every field is quoted, and fields left unset come out as empty quoted
                    // strings.
                    Assert.Equal("\"52998224725\",\"Ana Souza\",\"\",\"\",\"\",\"\"", lines[1]);
                    Assert.StartsWith("\"11144477735\",\"Bruno Lima\"", lines[2]);
                }
            }
        }

        [Fact]
        public void UploadFailsWithoutUsableRowsOrWithoutAnUploadSlot()
        {
            // No cloud is started here. The first call fails on content alone, and StopCloud makes
            // sure the second call fails at the upload step.
            TestHost.StartProgram();
            var request = new IntegradorCustomerRequest();
            request.CustomerFields.Add(new CustomerFieldsRequestItem { Document = "52998224725", Value = "azul" });

            using (var api = TestHost.Api())
            {
                // CustomerFields alone is not enough: with no Customer rows, no file is generated.
                var empty = Post<GalritecApiResult>(api, "api/Integrador/UploadCustomer", request);
                TestHost.StopCloud();
                // A row with a name but no document gets past file generation, so the failure now
                // comes from starting the upload.
                request.Customer.Add(new IntegradorCustomerRequestItem { CustomerName = "Ana Souza" });
                var noSlot = Post<GalritecApiResult>(api, "api/Integrador/UploadCustomer", request);

                Assert.False(empty.Result);
                Assert.Equal("Não foi gerado qualquer arquivo para ser enviado", empty.Message);
                Assert.False(noSlot.Result);
                Assert.StartsWith("Falha ao iniciar upload de arquivo: ", noSlot.Message);
            }
        }

        [Fact]
        public void TenantOperationSwitchesTheTokenUntilItIsFinished()
        {
            TestHost.StartCloud();
            TestHost.StartProgram();

            using (var api = TestHost.Api())
            {
                // A new tenant id, not 1, is issued, and GetEnvironmentInfo reports it while the
                // operation is open.
                var token = Get<TokenResult>(api, "api/Integrador/StartTenantOperation?brandName=Marca%20Nova&brandType=moda");
                var during = Get<EnvironmentInfo>(api, "api/Integrador/GetEnvironmentInfo");
                // Posted with no body, and it still succeeds during the tenant operation.
                var inventory = Post<GalritecApiResult>(api, "api/Integrador/UploadInventory", null);
                var finish = Get<GalritecApiResult>(api, "api/Integrador/FinishTenantOperation");

                Assert.True(token.Result);
                Assert.NotEqual(1, token.TenantId);
                Assert.Equal(token.TenantId, during.TenantId);
                Assert.True(during.IsValid);
                Assert.True(inventory.Result);
                Assert.True(finish.Result);
                // Once the operation is finished, the environment no longer reports itself valid.
                Assert.False(Get<EnvironmentInfo>(api, "api/Integrador/GetEnvironmentInfo").IsValid);
            }
        }

        [Fact]
        public void CsvQuotesFieldsClampsOldDatesAndWritesInvariantNumbersAndBooleans()
        {
            // CreateFile's output is read back from sync/Sale/Sale.csv under the application base
            // directory.
            var generator = new IntegrationFileGenerator(3);
            generator.CreateFile(new List<SaleRequest> { new SaleRequest
            {
                // The sale number carries quotes, a CR LF pair and trailing spaces to exercise
                // escaping, and SaleDate is older than the lowest date the generator writes.
                SaleNumber = "a \"b\"\r\nc  ", SaleDate = new DateTime(1850, 1, 1), DateTime = new DateTime(2024, 5, 6, 7, 8, 9),
                Total = 1234.5m, Cancel = true, GalritecVitrineSale = false,
            } });

            var lines = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sync", "Sale", "Sale.csv"));
            var names = lines[0].Split(',');
            // Columns are matched by header name, which works only because none of the written
            // values contain a comma.
            var row = names.Zip(lines[1].Split(','), (name, value) => new { name, value }).ToDictionary(it => it.name, it => it.value);

            Assert.True(generator.Success);
            // The header lists every SaleRequest property, in reflection order.
            Assert.Equal(typeof(SaleRequest).GetProperties().Select(it => it.Name), names);
            // Expected result: quotes are doubled, CR and LF become the two-character escapes
            // backslash-r and backslash-n, and trailing spaces are trimmed, all inside outer
            // quotes.
            Assert.Equal("\"a \"\"b\"\"\\r\\nc\"", row["SaleNumber"]);
            // An old date is raised to a floor value, and dates use a sortable year-month-day
            // hour:minute:second form.
            Assert.Equal("\"1900-01-01 00:00:00\"", row["SaleDate"]);
            Assert.Equal("\"2024-05-06 07:08:09\"", row["DateTime"]);
            // The decimal is written with a dot, independent of the current culture.
            Assert.Equal("\"1234.5\"", row["Total"]);
            // Booleans are written as 1 and 0, and an unset enum as its numeric 0.
            Assert.Equal("\"1\"", row["Cancel"]);
            Assert.Equal("\"0\"", row["GalritecVitrineSale"]);
            Assert.Equal("\"0\"", row["SaleType"]);
            // An unset string property becomes an empty quoted field.
            Assert.Equal("\"\"", row["StoreCode"]);
        }
    }
}
