/*
 * Checks the local SQLite store behind GalritecDataModelContainer: creating the schema, migrating
 * older tables, waiting out another writer's lock, retrying the first query in EnsureConnection,
 * and building unique indexes through SqliteContextInitializer. Most tests take a fresh folder
 * from TestHost.UseNewDataDirectory and open the database once through TestHost.OpenDatabase to
 * create the current schema. They then reshape Galritec.db with raw SQL through Execute and reopen
 * it so the program's initializer has to deal with what it finds. The assembly attribute stops
 * test classes from running in parallel, which matters because tests share static Program state,
 * the chosen data directory and the global DbInterception list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Common;
using System.Data.Entity;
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
            // The parameterless container opens the same file, so it follows the data directory
            // TestHost selected.
            using (var context = new GalritecDataModelContainer())
            {
                var row = context.ClientInfo.Single();
                Assert.Equal("client-1", row.ClientId);
                Assert.Equal("loja", row.Username);
                // An empty but queryable Campaign shows that the whole schema was created, not
                // only the table written above.
                Assert.Empty(context.Campaign.ToList());
            }
        }

        [Fact]
        public void ExistingDatabaseIsMigratedToTheColumnsItLacks()
        {
            var folder = TestHost.UseNewDataDirectory();
            // Opening and disposing once only creates the current schema, so the raw SQL below has
            // tables to replace.
            TestHost.OpenDatabase(folder).Dispose();

            // An older ClientInfo, without the columns that later versions added.
            using (var connection = new SQLiteConnection("Data Source=" + Path.Combine(folder, "Galritec.db")))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    // Only Id and ClientId get values in the one old row. Every column the program
                    // added later has to be created by the migration on the next open.
                    command.CommandText = "DROP TABLE ClientInfo; CREATE TABLE ClientInfo (Id int NOT NULL PRIMARY KEY, Environment varchar, ClientId varchar, Url varchar, Username varchar, Password varchar); INSERT INTO ClientInfo (Id, ClientId) VALUES (1, 'old-client')";
                    command.ExecuteNonQuery();
                }
            }

            // Reopening runs the initializer over the older table. DatabaseUpdateFailure is read
            // from a static, so it reports this open's outcome only if nothing else ran in
            // between.
            using (var context = TestHost.OpenDatabase(folder))
            {
                Assert.False(SqliteContextInitializer<GalritecDataModelContainer>.DatabaseUpdateFailure);
                var row = context.ClientInfo.Single();
                Assert.Equal("old-client", row.ClientId);
                // The row must survive the migration, with StoreCode null and Revision 0 in the
                // added columns.
                Assert.Null(row.StoreCode);
                Assert.Equal(0, row.Revision);
            }
        }

        /// <summary>
        /// Each call opens its own connection and closes it on return. The SQL may hold several
        /// statements separated by semicolons, which System.Data.SQLite runs in one
        /// ExecuteNonQuery.
        /// </summary>
        private static void Execute(string file, string sql)
        {
            using (var connection = new SQLiteConnection("Data Source=" + file))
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
            // The event is set once the writer's transaction is open, so the save below starts
            // only while the other connection holds the database.
            var locked = new ManualResetEventSlim();
            var writer = new Thread(() =>
            {
                using (var connection = new SQLiteConnection("Data Source=" + Path.Combine(folder, "Galritec.db")))
                {
                    connection.Open();
                    using (var transaction = connection.BeginTransaction())
                    {
                        locked.Set();
                        // The writer keeps its transaction open for 1500 ms, longer than the 1 s
                        // timeout set on the context. The first save attempt therefore gives up,
                        // and only a retry after the commit can succeed.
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
                // Without this wait, SaveChanges could finish before the writer opened its
                // transaction and the test would prove nothing.
                locked.Wait();
                Program.SaveChanges(context);
            }

            // Join makes sure the writer has committed and closed before the check reads the
            // table.
            writer.Join();
            using (var context = new GalritecDataModelContainer())
                Assert.Equal(new[] { "client-1" }, context.ClientInfo.Select(it => it.ClientId).ToList());
        }

        /// <summary>
        /// Notes the contexts whose Tenant queries answered, and puts the table back once one has failed.
        /// </summary>
        private class TenantQueries : DbCommandInterceptor
        {
            /// <summary>
            /// The folder of the database whose Tenant table is renamed back after a failed query.
            /// </summary>
            public string Folder;
            /// <summary>
            /// The contexts of the Tenant queries that succeeded, in the order they returned.
            /// </summary>
            public readonly List<System.Data.Entity.DbContext> Answered = new List<System.Data.Entity.DbContext>();

            /// <summary>
            /// While registered, this runs after every reader command in the process and ignores
            /// any command whose text lacks [Tenant]. A success records the contexts involved. A
            /// failure renames TenantOld back to Tenant, so the caller's next try finds the table.
            /// </summary>
            public override void ReaderExecuted(DbCommand command, DbCommandInterceptionContext<DbDataReader> interceptionContext)
            {
                if (!command.CommandText.Contains("[Tenant]")) return;
                if (interceptionContext.Exception == null) Answered.AddRange(interceptionContext.DbContexts);
                else Execute(Path.Combine(Folder, "Galritec.db"), "ALTER TABLE TenantOld RENAME TO Tenant");
            }
        }

        [Fact]
        public void EnsureConnectionTriesTheCallersContextAgainUntilItAnswers()
        {
            var folder = TestHost.UseNewDataDirectory();
            TestHost.OpenDatabase(folder).Dispose();
            // The database file is being replaced: its tables are not there yet.
            Execute(Path.Combine(folder, "Galritec.db"), "ALTER TABLE Tenant RENAME TO TenantOld");
            var queries = new TenantQueries { Folder = folder };
            // DbInterception is global, so the interceptor is removed in finally; otherwise later
            // tests would keep running through it.
            DbInterception.Add(queries);
            try
            {
                using (var context = new GalritecDataModelContainer())
                {
                    Program.EnsureConnection(context);

                    // A one-element list holding this very context proves that exactly one Tenant
                    // query answered and that the retry used the caller's context, not a new one.
                    Assert.Equal(new[] { context }, queries.Answered);
                }
            }
            finally
            {
                DbInterception.Remove(queries);
            }
        }

        [Fact]
        public void OldCampaignKeepsItsValuesWhenItsProgramBecomesOptional()
        {
            var folder = TestHost.UseNewDataDirectory();
            TestHost.OpenDatabase(folder).Dispose();
            var file = Path.Combine(folder, "Galritec.db");

            // A Campaign as an old version created it, with LoyaltyProgramId NOT NULL, and the older forms of the tables that
            // the migration steps adding Campaign's columns alter too. BenefitPromocode is added by the step after the rewrite.
            Execute(file, "DROP TABLE Campaign; DROP TABLE CustomerLoyalty; DROP TABLE CampaignBenefitDiscount; DROP TABLE CampaignRuleCustomer; DROP TABLE CampaignBenefitScale; DROP TABLE CampaignBenefitProduct; DROP TABLE SaleItem; "
                + "CREATE TABLE [Campaign] ([Id] int NOT NULL, [LoyaltyProgramId] int NOT NULL, [Name] varchar, [Description] varchar, [CampaignType] tinyint NOT NULL, [CreationDate] datetime NOT NULL, [StartDate] datetime, [EndDate] datetime, "
                + "[PriorityOrder] tinyint NOT NULL, [Exclusive] bit NOT NULL, [MinimumQty] decimal NOT NULL, [MinimumValue] decimal NOT NULL, [MinimumValueUseRule] bit, [CustomerRuleOperator] tinyint NOT NULL, [ShoppingCartRuleOperator] tinyint NOT NULL, "
                + "[PaymentRuleOperator] tinyint NOT NULL, [ReceiptText] varchar, [TotalActivationQty] int NOT NULL, [CustomerActivationQty] int NOT NULL, [DestinationCampaignId] int, [DestinationDayLimit] int, [DestinationConvertPercent] bit, "
                + "[ChangedDate] datetime, [RequestAuthorization] bit, PRIMARY KEY (Id), FOREIGN KEY (LoyaltyProgramId) REFERENCES LoyaltyProgram (Id)); "
                + "CREATE TABLE CampaignBenefitDiscount (Id int NOT NULL PRIMARY KEY, CampaignId int NOT NULL); CREATE TABLE CampaignRuleCustomer (Id int NOT NULL PRIMARY KEY, CampaignId int NOT NULL); "
                + "CREATE TABLE CampaignBenefitScale (Id int NOT NULL PRIMARY KEY, CampaignId int NOT NULL); CREATE TABLE CampaignBenefitProduct (Id int NOT NULL PRIMARY KEY, CampaignId int NOT NULL); CREATE TABLE SaleItem (Id int NOT NULL PRIMARY KEY, SaleId int NOT NULL); "
                + "INSERT INTO Campaign VALUES (7, 1, 'Antiga', NULL, 1, '2016-01-01', NULL, NULL, 1, 0, 0, 100, NULL, 1, 1, 1, NULL, 0, 0, NULL, NULL, NULL, NULL, NULL); "
                + "INSERT INTO CampaignRuleShoppingCart (Id, CampaignId, Quantity, Exclude) VALUES (1, 7, 3, 0)");

            // The second open has to bring this old Campaign and the older table forms up to the
            // current model.
            TestHost.OpenDatabase(folder).Dispose();

            using (var connection = new SQLiteConnection("Data Source=" + file))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT Name, CalculatedRuleShoppingCartCount, CalculatedRuleShoppingCartQtySum, ValidCustomerOnly, BenefitPromocode, (SELECT [notnull] FROM pragma_table_info('Campaign') WHERE name = 'LoyaltyProgramId') FROM Campaign";
                    using (var reader = command.ExecuteReader())
                    {
                        Assert.True(reader.Read());
                        Assert.Equal("Antiga", reader.GetString(0));
                        // Both calculated columns come from the single CampaignRuleShoppingCart
                        // row: one rule gives a count of 1, and its Quantity of 3 gives a sum of
                        // 3.
                        Assert.Equal(1, reader.GetInt32(1));
                        Assert.Equal(3, reader.GetInt32(2));
                        // ValidCustomerOnly and BenefitPromocode are columns the migration adds,
                        // so the old row holds null in both.
                        Assert.True(reader.IsDBNull(3) && reader.IsDBNull(4));
                        // notnull 0 for LoyaltyProgramId means the table was rebuilt without the
                        // old NOT NULL, and the Name read above shows the row was carried across.
                        Assert.Equal(0L, reader.GetInt64(5));
                    }
                }
            }
        }

        public class IndexedPair
        {
            /// <summary>
            /// Ids are given by the inserts below, not generated by the database.
            /// </summary>
            [DatabaseGenerated(DatabaseGeneratedOption.None)]
            public int Id { get; set; }
            /// <summary>
            /// Two Index attributes with the same name and orders 1 and 2 form one unique index
            /// over First and then Second, not two single-column indexes.
            /// </summary>
            [Index("IX_IndexedPair", 1, IsUnique = true)]
            public int First { get; set; }
            [Index("IX_IndexedPair", 2, IsUnique = true)]
            public int Second { get; set; }
        }

        public class IndexedPairContext : DbContext
        {
            /// <summary>
            /// Passing true lets the context dispose the SQLite connection it was given.
            /// </summary>
            public IndexedPairContext(string file) : base(new SQLiteConnection("Data Source=" + file), true) { }

            public DbSet<IndexedPair> IndexedPair { get; set; }

            protected override void OnModelCreating(DbModelBuilder modelBuilder)
            {
                // Without pluralizing, the table is named IndexedPair, the name the raw SQL
                // inserts use.
                modelBuilder.Conventions.Remove<System.Data.Entity.ModelConfiguration.Conventions.PluralizingTableNameConvention>();
                // The initializer is set inside OnModelCreating so it can receive the modelBuilder
                // and build the tables and indexes from it.
                Database.SetInitializer(new SqliteContextInitializer<IndexedPairContext>(Database.Connection.ConnectionString, modelBuilder));
            }
        }

        [Fact]
        public void UniqueIndexOverTwoColumnsRefusesOnlyARepeatedPair()
        {
            var file = Path.Combine(TestHost.UseNewDataDirectory(), "IndexedPair.db");
            // The file is deleted so the initializer creates it from nothing. File.Delete does not
            // throw when the file is missing.
            File.Delete(file);
            // Initialize(true) runs the initializer now, even if it ran before in this process.
            using (var context = new IndexedPairContext(file)) context.Database.Initialize(true);

            Execute(file, "INSERT INTO IndexedPair (Id, First, Second) VALUES (1, 1, 1)");
            // The pair (1, 2) shares First with (1, 1) and is still accepted, so uniqueness is not
            // enforced on First alone.
            Execute(file, "INSERT INTO IndexedPair (Id, First, Second) VALUES (2, 1, 2)");

            // Repeating (1, 2) breaks the composite unique index and SQLite rejects the insert.
            Assert.Throws<SQLiteException>(() => Execute(file, "INSERT INTO IndexedPair (Id, First, Second) VALUES (3, 1, 2)"));
        }
    }
}
