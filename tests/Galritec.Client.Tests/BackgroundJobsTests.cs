/*
 * Runs the program's background threads against the test cloud and blob emulator, then waits for
 * their effects in the local database and the cloud state. BackgroundJobsFixture seeds two sales,
 * a loyalty transaction and two deferred confirmations, and pushes settings to the cloud. It then
 * starts the download, upload, confirmation and settings threads that all BackgroundJobsTests
 * share and poll with TestHost.WaitFor. WorkerContextTests starts its own upload and confirmation
 * threads and counts commands that other threads run on Program.GalritecDbContext.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity.Infrastructure.Interception;
using System.IO;
using System.Linq;
using System.Threading;
using Galritec.Model;
using Xunit;

namespace Galritec.Client.Tests
{
    /// <summary>
    /// Startup's background threads against the cloud stand-in and the blob emulator, each run as Startup runs it, once
    /// for all the tests of BackgroundJobsTests.
    /// </summary>
    public class BackgroundJobsFixture : IDisposable
    {
        /// <summary>
        /// These are kept so Dispose can abort the threads this fixture started.
        /// </summary>
        private readonly Thread[] _Threads;

        public BackgroundJobsFixture()
        {
            TestHost.StartBlob();
            TestHost.StartCloud();
            TestHost.CloudAdmin("reset", new { });
            TestHost.StartProgram();

            var context = Program.GalritecDbContext;
            var now = DateTimeBrazil.Now;
            // Sale 1 is linked to the loyalty transaction below and sale 2 stands alone; the
            // upload test follows a different path for each.
            var loyaltySale = new Sale { Id = 1, TenantId = 1, StoreCode = "0001", SaleType = SaleTypeEnum.Venda, SaleNumber = "101", TransactionNumber = "2612130001", DateTime = now, Total = 150m, Confirmed = true, Pending = false };
            context.Sale.Add(loyaltySale);
            context.Sale.Add(new Sale { Id = 2, TenantId = 1, StoreCode = "0001", SaleType = SaleTypeEnum.Venda, SaleNumber = "102", TransactionNumber = "2612130002", DateTime = now, Total = 80m, Confirmed = true, Pending = false });
            context.ProgramTransaction.Add(new ProgramTransaction { Id = 1, TenantId = 1, LoyaltyProgramId = 1, StoreCode = "0001", Sale = loyaltySale, DateTime = now, ExpirationDate = now.AddYears(1), ValidDate = now, CreditPoints = 150m, TransactionNumber = "2612130001", TransactionType = TransactionTypeEnum.Venda, Confirmed = true, CustomerDocument = "12345678909" });
            context.ConfirmTransaction.Add(new ConfirmTransaction { Id = 1, TenantId = 1, StoreCode = "0001", TransactionNumber = "2612130003", Confirm = true, SaleNumber = "103" });
            // This confirmation carries the COFFLINE NSU that IsValidTransaction rejects, and the
            // confirmation test expects it only marked with a DateTime.
            context.ConfirmTransaction.Add(new ConfirmTransaction { Id = 2, TenantId = 1, StoreCode = "0001", TransactionNumber = "COFFLINE", Confirm = true, SaleNumber = "104" });
            Program.SaveChanges(context);

            // Settings are placed in the cloud before the threads start, so the settings thread
            // brings back 45 and 20 and the database request.
            TestHost.CloudAdmin("settings", new { clientId = Program.ClientInfo.ClientId, SyncInterval = 45, UploadInterval = 20, RequestDatabaseUserName = "suporte" });

            // Each delegate sets that thread's start field to DateTime.MinValue, the same field
            // the upload test resets to ask for another round.
            _Threads = new[]
            {
                TestHost.StartThread("DownloadThread", () => Program.DownloadStart = DateTime.MinValue),
                TestHost.StartThread("UploadThread", () => Program.UploadStart = DateTime.MinValue),
                TestHost.StartThread("ConfirmTransactionThread", () => Program.ConfirmTransactionStart = DateTime.MinValue),
                TestHost.StartThread("GetSettingsThread", () => Program.GetSettingsStart = DateTime.MinValue),
            };
        }

        public void Dispose()
        {
            // This runs once, after every test of the class.
            foreach (var thread in _Threads) thread.Abort();
        }
    }

    public class BackgroundJobsTests : IClassFixture<BackgroundJobsFixture>
    {
        /// <summary>
        /// A fresh context per read makes polling see what the threads committed, not what a
        /// long-lived context already holds.
        /// </summary>
        internal static T Read<T>(Func<GalritecDataModelContainer, T> query)
        {
            using (var context = new GalritecDataModelContainer()) return query(context);
        }

        [Fact]
        public void DeferredConfirmationsAreSentAndAnInvalidNsuIsOnlyMarked()
        {
            // Both confirmations, the COFFLINE one included, must get a DateTime, but only the
            // valid one is looked up in the cloud by store and NSU.
            Assert.True(TestHost.WaitFor(() => Read(c => c.ConfirmTransaction.Count(it => it.DateTime != null)) == 2, 90));
            Assert.NotNull(TestHost.CloudState()["operations"]?["0001|2612130003"]);
        }

        [Fact]
        public void RemoteSettingsAreSavedAndTheRequestedDatabaseLandsInTheBlobEmulator()
        {
            Assert.True(TestHost.WaitFor(() => Read(c => c.ClientInfo.Single().SyncInterval) == 45, 90));
            Assert.Equal(20, Read(c => c.ClientInfo.Single().UploadInterval));
            // The database upload waits up to 120 seconds, longer than the settings save.
            Assert.True(TestHost.WaitFor(() => TestHost.CloudState().ToString().Contains("GalritecDb.zip"), 120));
        }

        [Fact]
        public void UploadGivesTheSaleAndTheLoyaltyTransactionTheirServerIds()
        {
            // The sale alone gets its server id; the loyalty transaction goes as a blob and, on the next round, gets the
            // server id that the cloud gave it.
            Assert.True(TestHost.WaitFor(() => Read(c => c.Sale.Single(it => it.Id == 2).ServerSaleId) != null, 60));
            Assert.True(TestHost.WaitFor(() => TestHost.CloudState()["transactions"]?.Count() == 1, 60));
            // Once the cloud holds the transaction, the start time is reset so the next round
            // brings back its server id without waiting for the interval.
            Program.UploadStart = DateTime.MinValue;
            Assert.True(TestHost.WaitFor(() => Read(c => c.ProgramTransaction.Single().Uploaded), 60));
            Assert.NotNull(Read(c => c.ProgramTransaction.Single().ServerTransactionId));
        }

        [Fact]
        public void MasterDataDownloadFillsTheLocalTables()
        {
            // The thread waits 3 minutes before it asks for the status of the sync.
            Assert.True(TestHost.WaitFor(() => Read(c => c.ClientInfo.Single().LastDownloadTime) != null, 300));
            Assert.NotEmpty(Read(c => c.Campaign.ToList()));
            Assert.NotEmpty(Read(c => c.LoyaltyProgram.ToList()));
            Assert.NotEmpty(Read(c => c.Product.ToList()));
            Assert.Equal("0001", Read(c => c.Store.Single().StoreCode));
            // The downloaded tenant must be the one Program now uses.
            Assert.Equal(Read(c => c.Tenant.Single().Id), Program.TenantId);
        }
    }

    /// <summary>
    /// The upload and confirmation threads beside the window, which keeps Program.GalritecDbContext for itself.
    /// </summary>
    public class WorkerContextTests
    {
        /// <summary>
        /// Counts the commands that threads other than the test's own run on Program.GalritecDbContext.
        /// </summary>
        private class SharedContextUse : DbCommandInterceptor
        {
            /// <summary>
            /// This is captured when the interceptor is built on the test thread, so only commands
            /// from other threads count.
            /// </summary>
            private readonly Thread _TestThread = Thread.CurrentThread;
            public int Count;

            private void Note(DbCommandInterceptionContext context)
            {
                // The increment is interlocked because both worker threads may run commands at the
                // same time.
                if (Thread.CurrentThread != _TestThread && context.DbContexts.Contains(Program.GalritecDbContext)) Interlocked.Increment(ref Count);
            }

            public override void ReaderExecuting(DbCommand command, DbCommandInterceptionContext<DbDataReader> context) => Note(context);
            public override void NonQueryExecuting(DbCommand command, DbCommandInterceptionContext<int> context) => Note(context);
            public override void ScalarExecuting(DbCommand command, DbCommandInterceptionContext<object> context) => Note(context);
        }

        [Fact]
        public void UploadAndConfirmationRoundsUseContextsOfTheirOwn()
        {
            TestHost.StartCloud();
            TestHost.StartProgram();
            Program.GalritecDbContext.Sale.Add(new Sale { Id = 1, TenantId = 1, StoreCode = "0001", SaleType = SaleTypeEnum.Venda, SaleNumber = "201", TransactionNumber = "2612140001", DateTime = DateTimeBrazil.Now, Total = 80m, Confirmed = true, Pending = false });
            Program.GalritecDbContext.ConfirmTransaction.Add(new ConfirmTransaction { Id = 1, TenantId = 1, StoreCode = "0001", TransactionNumber = "2612140002", Confirm = true, SaleNumber = "202" });
            Program.SaveChanges(Program.GalritecDbContext);
            var use = new SharedContextUse();
            // Interception is global, so the finally block removes it even when an assert fails;
            // otherwise later tests would keep being counted.
            DbInterception.Add(use);
            var threads = new List<Thread>();
            try
            {
                threads.Add(TestHost.StartThread("UploadThread", () => Program.UploadStart = DateTime.MinValue));
                Assert.True(TestHost.WaitFor(() => BackgroundJobsTests.Read(c => c.Sale.Single().ServerSaleId) != null, 60));
                // The confirmation thread starts only after the upload round has shown its effect.
                threads.Add(TestHost.StartThread("ConfirmTransactionThread", () => Program.ConfirmTransactionStart = DateTime.MinValue));
                Assert.True(TestHost.WaitFor(() => BackgroundJobsTests.Read(c => c.ConfirmTransaction.Single().DateTime) != null, 60));

                // Zero means neither worker ran a command through the window's context.
                Assert.Equal(0, use.Count);
            }
            finally
            {
                DbInterception.Remove(use);
                foreach (var thread in threads) thread.Abort();
            }
        }
    }
}
