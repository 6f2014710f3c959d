using System;
using System.Linq;
using Galritec.Model;
using Xunit;

namespace Galritec.Client.Tests
{
    public class HeartbeatTests
    {
        [Fact]
        public void StoppedCloudTurnsTheClientOfflineAndThePingBringsItBack()
        {
            TestHost.StartCloud();
            TestHost.StartProgram();
            // Started before the cloud is stopped, so the thread is already running when
            // connectivity has to be noticed again in the wait below.
            var ping = TestHost.StartThread("PingThread", () => { });
            try
            {
                TestHost.StopCloud();
                // With the cloud down, this settings call is what fails and sets Program.Offline,
                // which is why the assertion right after it needs no wait.
                Program.ServiceClient.GetSettings(Program.ClientInfo.ClientId, "1.0.0", "0001", "01", "Client", "", 0, 10);

                Assert.True(Program.Offline);
                // IsConnectedToInternet is polled with a limit of 15 rather than asserted at once,
                // unlike Offline just above.
                Assert.True(TestHost.WaitFor(() => !Program.IsConnectedToInternet, 15));

                TestHost.StartCloud();

                // No call is made after the cloud restarts, so only the running ping thread can
                // clear Offline here.
                Assert.True(TestHost.WaitFor(() => !Program.Offline, 20));
                Assert.True(Program.IsConnectedToInternet);
            }
            finally
            {
                ping.Abort();
                // Runs even when an assertion failed, so later tests don't start with the client
                // offline.
                Program.SetClientOnline();
            }
        }

        [Fact]
        public void RequestedPosLogGoesToTheBlobEmulator()
        {
            TestHost.StartBlob();
            TestHost.StartCloud();
            TestHost.CloudAdmin("reset", new { });
            TestHost.StartProgram();
            // A fresh temp folder per run keeps older log files out of the upload; the path ends
            // with a slash because the program appends file names straight onto it.
            Program.ClientInfo.Path = System.IO.Path.GetTempPath() + Guid.NewGuid().ToString("N") + "/";
            System.IO.Directory.CreateDirectory(Program.ClientInfo.Path);
            // The program names the log as on Windows (Path + @"Log\LP..."); here that is one file name with a backslash.
            System.IO.File.WriteAllText(string.Format(@"{0}Log\LP{1}-{2}.llf", Program.ClientInfo.Path, DateTimeBrazil.Today.ToString("yyyyMM"), Environment.MachineName), "log do PDV");

            Program.SendPosLog("suporte");

            // Single() fails if the cloud recorded zero uploads or more than one, which is why the
            // state was reset first.
            var upload = TestHost.CloudState()["uploads"].Children<Newtonsoft.Json.Linq.JProperty>().Single().Value;
            Assert.Equal("suporte", (string)upload["requestedBy"]);
            Assert.Single(upload["files"]);
        }

        [Fact]
        public void CleanOfflineDataCommandEmptiesTheOfflineTablesAndKeepsClientInfo()
        {
            TestHost.StartCloud();
            TestHost.StartProgram();
            Program.GalritecDbContext.Sale.Add(new Sale { Id = 1, TenantId = 1, StoreCode = "0001", SaleType = SaleTypeEnum.Venda, SaleNumber = "201", DateTime = DateTime.Now });
            Program.GalritecDbContext.Product.Add(new Product { Id = 1, Code = "CAM001" });
            Program.SaveChanges(Program.GalritecDbContext);
            TestHost.CloudAdmin("settings", new { clientId = Program.ClientInfo.ClientId, CleanOfflineData = true });

            // Runs the settings thread with Program.GetSettingsStart set to DateTime.MinValue; the
            // wait below depends on that thread fetching the CleanOfflineData setting.
            var settings = TestHost.StartThread("GetSettingsThread", () => Program.GetSettingsStart = DateTime.MinValue);
            try
            {
                // A new context on each poll reads the database as it stands, not entities tracked
                // by Program.GalritecDbContext; the wait has a limit of 30.
                Assert.True(TestHost.WaitFor(() => { using (var c = new GalritecDataModelContainer()) return !c.Sale.Any() && !c.Product.Any(); }, 30));
                // ClientInfo must survive the wipe: exactly one row, still with the same ClientId.
                using (var c = new GalritecDataModelContainer()) Assert.Equal(Program.ClientInfo.ClientId, c.ClientInfo.Single().ClientId);
            }
            finally
            {
                settings.Abort();
            }
        }
    }
}
