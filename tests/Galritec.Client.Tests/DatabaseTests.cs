using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity.Infrastructure.Interception;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Threading;
using Galritec.Model;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Galritec.Client.Tests
{
    public class DatabaseTests
    {
        [Fact]
        public void NewDatabaseGetsTheSchemaAndKeepsClientInfo()
        {
            var folder = TestHost.UseNewDataDirectory();

            using (var context = TestHost.OpenDatabase(folder))
            {
                context.ClientInfo.Add(new ClientInfo { ClientId = "client-1", Environment = "moda", Username = "loja" });
                context.SaveChanges();
            }

            Assert.True(File.Exists(Path.Combine(folder, "Galritec.db")));
            using (var context = new GalritecDataModelContainer())
            {
                var row = context.ClientInfo.Single();
                Assert.Equal("client-1", row.ClientId);
                Assert.Equal("loja", row.Username);
                Assert.Empty(context.Campaign.ToList());
            }
        }

        [Fact]
        public void ExistingDatabaseIsMigratedToTheColumnsItLacks()
        {
            var folder = TestHost.UseNewDataDirectory();
            TestHost.OpenDatabase(folder).Dispose();

            // An older ClientInfo, without the columns that later versions added.
            using (var connection = new SQLiteConnection("Data Source=" + Path.Combine(folder, "Galritec.db")))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "DROP TABLE ClientInfo; CREATE TABLE ClientInfo (Id int NOT NULL PRIMARY KEY, Environment varchar, ClientId varchar, Url varchar, Username varchar, Password varchar); INSERT INTO ClientInfo (Id, ClientId) VALUES (1, 'old-client')";
                    command.ExecuteNonQuery();
                }
            }

            using (var context = TestHost.OpenDatabase(folder))
            {
                Assert.False(SqliteContextInitializer<GalritecDataModelContainer>.DatabaseUpdateFailure);
                var row = context.ClientInfo.Single();
                Assert.Equal("old-client", row.ClientId);
                Assert.Null(row.StoreCode);
                Assert.Equal(0, row.Revision);
            }
        }

        private static void Execute(string folder, string sql)
        {
            using (var connection = new SQLiteConnection("Data Source=" + Path.Combine(folder, "Galritec.db")))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    command.ExecuteNonQuery();
                }
            }
        }

        [Fact]
        public void SaveChangesWaitsWhileAnotherWriterHoldsTheDatabaseAndThenSaves()
        {
            var folder = TestHost.UseNewDataDirectory();
            TestHost.OpenDatabase(folder).Dispose();
            var locked = new ManualResetEventSlim();
            var writer = new Thread(() =>
            {
                using (var connection = new SQLiteConnection("Data Source=" + Path.Combine(folder, "Galritec.db")))
                {
                    connection.Open();
                    using (var transaction = connection.BeginTransaction())
                    {
                        locked.Set();
                        Thread.Sleep(1500);
                        transaction.Commit();
                    }
                }
            });

            using (var context = new GalritecDataModelContainer())
            {
                // The first try gives up on the lock after a second, and SaveChanges tries again once it has waited.
                context.Database.Connection.ConnectionString += "Default Timeout=1;";
                context.ClientInfo.Add(new ClientInfo { ClientId = "client-1", Environment = "moda" });
                writer.Start();
                locked.Wait();
                Program.SaveChanges(context);
            }

            writer.Join();
            using (var context = new GalritecDataModelContainer())
                Assert.Equal(new[] { "client-1" }, context.ClientInfo.Select(it => it.ClientId).ToList());
        }

        /// <summary>
        /// Notes the contexts whose Tenant queries answered, and puts the table back once one has failed.
        /// </summary>
        private class TenantQueries : DbCommandInterceptor
        {
            public string Folder;
            public readonly List<System.Data.Entity.DbContext> Answered = new List<System.Data.Entity.DbContext>();

            public override void ReaderExecuted(DbCommand command, DbCommandInterceptionContext<DbDataReader> interceptionContext)
            {
                if (!command.CommandText.Contains("[Tenant]")) return;
                if (interceptionContext.Exception == null) Answered.AddRange(interceptionContext.DbContexts);
                else Execute(Folder, "ALTER TABLE TenantOld RENAME TO Tenant");
            }
        }

        [Fact]
        public void EnsureConnectionTriesTheCallersContextAgainUntilItAnswers()
        {
            var folder = TestHost.UseNewDataDirectory();
            TestHost.OpenDatabase(folder).Dispose();
            // The database file is being replaced: its tables are not there yet.
            Execute(folder, "ALTER TABLE Tenant RENAME TO TenantOld");
            var queries = new TenantQueries { Folder = folder };
            DbInterception.Add(queries);
            try
            {
                using (var context = new GalritecDataModelContainer())
                {
                    Program.EnsureConnection(context);

                    Assert.Equal(new[] { context }, queries.Answered);
                }
            }
            finally
            {
                DbInterception.Remove(queries);
            }
        }
    }
}
