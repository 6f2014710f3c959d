/*
 * Prepares the SQLite file behind an Entity Framework 6 context before first use, choosing between
 * building a fresh schema and upgrading an old one. The constructor records whether the
 * data-source file already exists and keeps the model builder. InitializeDatabase then takes one
 * of two paths. For an existing file it runs UpdateModel, a long chain of probe-and-patch steps
 * that add missing columns and tables one transaction at a time. For a new file it builds the
 * model and passes it to CreateDatabase, which writes CREATE TABLE and CREATE INDEX text inside a
 * single transaction. Results reach the caller only through static properties, which C# keeps
 * separately for each closed type T.
 */
using Galritec.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Mapping;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Infrastructure.Annotations;
using System.Linq;
using System.Text;

namespace Galritec.Model
{
    /// <summary>
    /// Because the class is generic, every static property below exists once per T. So
    /// SqliteContextInitializer&lt;A&gt;.UpdateMessages and
    /// SqliteContextInitializer&lt;B&gt;.UpdateMessages are separate values, while two instances
    /// built for the same T share, and overwrite, one another's values.
    /// </summary>
    public class SqliteContextInitializer<T> : IDatabaseInitializer<T> where T : DbContext
    {
        /// <summary>
        /// Read only on the new-file path, after the ExistingDatabase check, where it is built
        /// against the context's own connection so the store model matches that provider. The
        /// upgrade path never touches it.
        /// </summary>
        DbModelBuilder _ModelBuilder;

        /// <summary>
        /// Username and ClientId are plain static properties. A value set through one initializer
        /// for T is seen by every other initializer for the same T, and nothing in this class
        /// assigns them.
        /// </summary>
        public static string Username { get; set; }
        public static string ClientId { get; set; }
        /// <summary>
        /// Written only on the upgrade path, and only when UpdateModel returns normally; it is then
        /// true when at least one step recorded an error. If UpdateModel throws, the swallowed
        /// exception leaves the earlier value (false by default), and the new-file path never
        /// writes it.
        /// </summary>
        public static bool DatabaseUpdateFailure { get; set; }
        /// <summary>
        /// Set by every constructor call, so the most recently constructed initializer for T
        /// decides which path InitializeDatabase takes, even for an instance constructed earlier.
        /// </summary>
        public static bool ExistingDatabase { get; set; }
        /// <summary>
        /// This holds each failed statement and its error, separated by blank lines, or the error
        /// that stopped the creation of a new database. It is empty when every step succeeded.
        /// </summary>
        public static string UpdateMessages { get; set; }

        /// <summary>
        /// The existence check runs once, at construction rather than inside InitializeDatabase, so
        /// a file created or deleted in between does not change the chosen path.
        /// </summary>
        public SqliteContextInitializer(string connectionString, DbModelBuilder modelBuilder)
        {
            // Only the existence of the path returned by GetDataSource is tested, not whether it
            // holds a valid SQLite database, so even an empty file goes through UpdateModel.
            // File.Exists returns false instead of throwing for a null or malformed path, which
            // sends such cases to the creation path, and it resolves a relative path against the
            // process's current directory.
            ExistingDatabase = System.IO.File.Exists(SqliteConnectionStringParser.GetDataSource(connectionString));
            _ModelBuilder = modelBuilder;
        }

        /// <summary>
        /// An existing file always goes through UpdateModel and never through CreateDatabase. A new
        /// file gets the full schema from the model. Exceptions from both paths are swallowed, so
        /// the caller still gets a context; a failed creation leaves its error in UpdateMessages.
        /// </summary>
        public void InitializeDatabase(T context)
        {
            // This outer catch also takes exceptions thrown while building the model or beginning
            // the creation transaction, which sit outside the inner handlers. Those leave
            // UpdateMessages and DatabaseUpdateFailure untouched, and the caller still receives
            // its context.
            try
            {
                if (ExistingDatabase)
                {
                    try
                    {
                        // UpdateModel returns true when no step wrote a message, so the flag is
                        // its negation. An exception that escapes UpdateModel, such as the one
                        // rethrown from the Campaign schema rewrite, is dropped by the empty catch
                        // below, and the flag keeps its earlier value.
                        DatabaseUpdateFailure = !UpdateModel(context.Database);
                    }
                    catch
                    {
                    }
                    // Returning here means an existing file never receives a model table or index
                    // that no UpdateModel step creates. Every schema change meant for old files
                    // has to be written as a step in UpdateModel.
                    return;
                }

                // Create any missing tables and indexes.
                DbModel model = _ModelBuilder.Build(context.Database.Connection);
                // All tables and indexes are created in one transaction. If any statement fails,
                // nothing is created and the error is kept in UpdateMessages.
                using (var txn = context.Database.BeginTransaction())
                {
                    try
                    {
                        // Because the catch does not rethrow, a failed creation still hands the
                        // context back against a database without tables, and
                        // DatabaseUpdateFailure is not set. Only UpdateMessages shows what went
                        // wrong.
                        CreateDatabase(context.Database, model);
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        // Here the text from GetCompleteExceptionMessage replaces UpdateMessages
                        // outright, while the upgrade path builds the value from formatted
                        // per-command entries.
                        UpdateMessages = ex.GetCompleteExceptionMessage();
                        txn.Rollback();
                    }
                }
            }

            catch
            {
            }
        }

        /// <summary>
        /// Each step is a probe plus a patch. A SELECT names a column or table that the step
        /// introduces, and only if that SELECT throws does the step open a transaction and run its
        /// statements in order. SQLite resolves names when it prepares a statement, so the probe
        /// fails on a missing column even in an empty table and succeeds on an existing column with
        /// no rows. Steps run in source order and each one commits or rolls back on its own, so one
        /// failed step does not stop the ones after it.
        /// </summary>
        private bool UpdateModel(Database database)
        {
            // Shared by every step. It is set just before each statement runs, so when a statement
            // throws, the message names that statement; when a Commit throws, the message names
            // the step's last statement.
            string command = "";
            // Collects one entry per failed step. A step contributes at most one entry, because
            // its loop stops at the first statement that throws. The collected text decides the
            // return value and finally becomes UpdateMessages.
            string messages = "";
            // Assigned from messages before the final Campaign fill batch runs. A failure in that
            // batch therefore appears in UpdateMessages but does not make the method return false.
            bool returnValue;

            try
            {
                // ClientVersion stands for this whole step, which adds it together with four other
                // ClientInfo columns. If any statement fails, the rollback also removes the
                // columns already added in this step, so the next start finds ClientVersion
                // missing again and retries the full list.
                database.ExecuteSqlCommand("SELECT ClientVersion FROM ClientInfo LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    // The UPDATE after each interval ALTER gives existing rows a value different
                    // from the column default. An existing row ends with SyncInterval 60 and
                    // UploadInterval 30, while a row inserted later that leaves these columns out
                    // gets 30 and 5.
                    var commands = new[]
                    {
                        "ALTER TABLE ClientInfo ADD ClientVersion varchar",
                        "ALTER TABLE ClientInfo ADD SyncInterval int NOT NULL DEFAULT 30",
                        "UPDATE ClientInfo SET SyncInterval = 60",
                        "ALTER TABLE ClientInfo ADD UploadInterval int NOT NULL DEFAULT 5",
                        "UPDATE ClientInfo SET UploadInterval = 30",
                        "ALTER TABLE ClientInfo ADD LastPingTime datetime",
                        "ALTER TABLE ClientInfo ADD UpdateRequired bit NOT NULL DEFAULT 0",
                        "UPDATE ClientInfo SET UpdateRequired = 0 WHERE UpdateRequired IS NULL",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            // After Database.BeginTransaction, EF6 runs ExecuteSqlCommand inside
                            // that transaction. An exception leaves the foreach at the failing
                            // statement, so the statements after it are never attempted in this
                            // run.
                            database.ExecuteSqlCommand(cmd);
                        }

                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        // Each entry reads "Command: <sql>", a line break, "Error: <text>", then a
                        // blank line. For example, if the second statement fails, the entry starts
                        // with "Command: ALTER TABLE ClientInfo ADD SyncInterval int NOT NULL
                        // DEFAULT 30" followed by its error text.
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        // Rollback undoes this step's statements that already ran, ALTER TABLE
                        // included, since SQLite applies schema changes inside transactions. Steps
                        // committed earlier in the method are not affected.
                        txn.Rollback();
                    }
                }
            }

            try
            {
                // A single-statement step still goes through the transaction and the loop, so its
                // failure is recorded in the same format. Because the probe keeps failing, the
                // step is simply tried again on the next start.
                database.ExecuteSqlCommand("SELECT StoreCode FROM ClientInfo LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE ClientInfo ADD StoreCode varchar(12) NULL",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }

                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }

            //Campo adicionado em 25-01-2016
            try
            {
                // The column is nullable with no default, so every row that existed before this
                // step holds NULL in it afterwards.
                database.ExecuteSqlCommand("SELECT LastDownloadTime FROM ClientInfo LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE ClientInfo ADD LastDownloadTime datetime NULL",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }

                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            //////////////////////

            //Campo adicionado em 29-01-2016
            try
            {
                // Every Campaign probe needs the Campaign table itself. A file without that table
                // fails this probe and each later Campaign probe, and each of those steps records
                // the error of its first ALTER.
                database.ExecuteSqlCommand("SELECT Optional FROM Campaign LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE Campaign ADD Optional BIT NULL",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }

                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            //////////////////////

            //Campo adicionado em 25-03-2016
            try
            {
                // Only TerminalCode is probed. SourcePos arrives in the same transaction, so the
                // two columns appear together.
                database.ExecuteSqlCommand("SELECT TerminalCode FROM ClientInfo LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE ClientInfo ADD TerminalCode varchar(20) NULL",
                        "ALTER TABLE ClientInfo ADD SourcePos varchar(100) NULL",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }

                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            //////////////////////

            try
            {
                database.ExecuteSqlCommand("SELECT CustomerId FROM CustomerLoyalty LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "CREATE TABLE CustomerLoyalty (LoyaltyProgramId int NOT NULL, CustomerId int NOT NULL, CustomerDocument varchar, Loyal bit NOT NULL, PRIMARY KEY (LoyaltyProgramId, CustomerId), FOREIGN KEY (LoyaltyProgramId) REFERENCES LoyaltyProgram (Id))",
                        "ALTER TABLE Campaign ADD LoyalCustomerOnly BIT NULL",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }

            }

            // The order of inclusion field can not be changed.
            try
            {
                // Every new counter is NOT NULL DEFAULT 0, so existing rows start at 0 and the
                // UPDATEs then recompute them from the child tables. For example, a campaign with
                // three CampaignRuleShoppingCart rows of Quantity 2, 2 and 1 gets a count of 3 and
                // a quantity sum of 5. SUM over no rows yields NULL, which IFNULL turns into 0.
                database.ExecuteSqlCommand("SELECT CalculatedRuleShoppingCartCount FROM Campaign LIMIT 1");
            }
            catch
            {
                // The step holds eleven ALTERs followed by eleven UPDATEs across nine child
                // tables. If any child table, such as CampaignBenefitScale, is missing, its UPDATE
                // fails and the rollback removes all eleven new columns as well, so the step
                // repeats on every start until that table exists.
                using (var txn = database.BeginTransaction())
                {
                    // The order of these statements matters. All the columns are added before any
                    // UPDATE reads them.
                    string[] commands = new[]
                    {
                        "ALTER TABLE Campaign ADD CalculatedRuleShoppingCartCount int NOT NULL DEFAULT 0",
                        "ALTER TABLE Campaign ADD CalculatedRuleShoppingCartQtySum int NOT NULL DEFAULT 0",
                        "ALTER TABLE Campaign ADD CalculatedRulePaymentCount int NOT NULL DEFAULT 0",
                        "ALTER TABLE Campaign ADD CalculatedRulePromocodeCount int NOT NULL DEFAULT 0",
                        "ALTER TABLE Campaign ADD CalculatedRuleCustomerCount int NOT NULL DEFAULT 0",
                        "ALTER TABLE Campaign ADD CalculatedRuleStoreCount int NOT NULL DEFAULT 0",
                        "ALTER TABLE Campaign ADD CalculatedRuleTimeCount int NOT NULL DEFAULT 0",
                        "ALTER TABLE Campaign ADD CalculatedBenefitLoyaltyCount int NOT NULL DEFAULT 0",
                        "ALTER TABLE Campaign ADD CalculatedBenefitDiscountCount int NOT NULL DEFAULT 0",
                        "ALTER TABLE Campaign ADD CalculatedBenefitScaleCount int NOT NULL DEFAULT 0",
                        "ALTER TABLE Campaign ADD CalculatedBenefitProductCount int NOT NULL DEFAULT 0",
                        "UPDATE Campaign SET CalculatedRuleShoppingCartCount = IFNULL((SELECT COUNT(*) FROM CampaignRuleShoppingCart WHERE CampaignId = Campaign.Id), 0)",
                        "UPDATE Campaign SET CalculatedRuleShoppingCartQtySum = IFNULL((SELECT SUM(Quantity) FROM CampaignRuleShoppingCart WHERE CampaignId = Campaign.Id), 0)",
                        "UPDATE Campaign SET CalculatedRulePaymentCount = IFNULL((SELECT COUNT(*) FROM CampaignRulePayment WHERE CampaignId = Campaign.Id), 0)",
                        "UPDATE Campaign SET CalculatedRulePromocodeCount = IFNULL((SELECT COUNT(*) FROM CampaignRulePromoCode WHERE CampaignId = Campaign.Id), 0)",
                        "UPDATE Campaign SET CalculatedRuleCustomerCount = IFNULL((SELECT COUNT(*) FROM CampaignRuleCustomer WHERE CampaignId = Campaign.Id), 0)",
                        "UPDATE Campaign SET CalculatedRuleStoreCount = IFNULL((SELECT COUNT(*) FROM CampaignRuleStore WHERE CampaignId = Campaign.Id), 0)",
                        "UPDATE Campaign SET CalculatedRuleTimeCount = IFNULL((SELECT COUNT(*) FROM CampaignRuleTime WHERE CampaignId = Campaign.Id), 0)",
                        "UPDATE Campaign SET CalculatedBenefitLoyaltyCount = IFNULL((SELECT COUNT(*) FROM CampaignBenefitLoyalty WHERE CampaignId = Campaign.Id), 0)",
                        "UPDATE Campaign SET CalculatedBenefitDiscountCount = IFNULL((SELECT COUNT(*) FROM CampaignBenefitDiscount WHERE CampaignId = Campaign.Id), 0)",
                        "UPDATE Campaign SET CalculatedBenefitScaleCount = IFNULL((SELECT COUNT(*) FROM CampaignBenefitScale WHERE CampaignId = Campaign.Id), 0)",
                        "UPDATE Campaign SET CalculatedBenefitProductCount = IFNULL((SELECT COUNT(*) FROM CampaignBenefitProduct WHERE CampaignId = Campaign.Id), 0)"
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }

            //Campo adicionado em 15-09-2016
            try
            {
                // SQLite gives a column declared DECIMAL numeric affinity, so values stored here
                // come back as integers or reals rather than as an exact decimal type.
                database.ExecuteSqlCommand("SELECT DebitPoints FROM Sale LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE Sale ADD DebitPoints DECIMAL NULL",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }

                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            //////////////////////

            //Adicionar novos campos para campanha em 20-09-2016
            try
            {
                // Eight columns on four tables (Campaign, CampaignBenefitDiscount,
                // CampaignRuleCustomer and CampaignBenefitScale) depend on one Campaign probe. If
                // any of those tables is missing, the error is recorded and none of the eight
                // columns is kept.
                database.ExecuteSqlCommand("SELECT ValidCustomerOnly FROM Campaign LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE Campaign ADD ValidCustomerOnly BIT NULL",
                        "ALTER TABLE CampaignBenefitDiscount ADD Cumulative BIT NULL",
                        "ALTER TABLE CampaignRuleCustomer ADD Tolerance INT NULL",
                        "ALTER TABLE Campaign ADD HasEmailMarketing BIT NULL",
                        "ALTER TABLE Campaign ADD ActivationRecurrence int NULL",
                        "ALTER TABLE Campaign ADD NoRule BIT NULL",
                        "ALTER TABLE Campaign ADD NoBenefit BIT NULL",
                        "ALTER TABLE CampaignBenefitScale ADD MinimumValue DECIMAL NULL"
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            //////////////////////

            //Adicionar novos campos para campanha em 11-10-2016
            try
            {
                // Probing Product.Id tests for the table itself. The CREATE TABLE and the five
                // CategoryNId columns on CampaignRuleShoppingCart commit together. The Category1
                // to Category5 tables come from a later step, and no foreign key links these ids
                // to them.
                database.ExecuteSqlCommand("SELECT Id FROM Product LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "CREATE TABLE Product (Id int NOT NULL, Code varchar NOT NULL, Category1Id int NULL, Category2Id int NULL, Category3Id int NULL, Category4Id int NULL, Category5Id int NULL, PRIMARY KEY (Id))",
                        "ALTER TABLE CampaignRuleShoppingCart ADD Category1Id int NULL",
                        "ALTER TABLE CampaignRuleShoppingCart ADD Category2Id int NULL",
                        "ALTER TABLE CampaignRuleShoppingCart ADD Category3Id int NULL",
                        "ALTER TABLE CampaignRuleShoppingCart ADD Category4Id int NULL",
                        "ALTER TABLE CampaignRuleShoppingCart ADD Category5Id int NULL"
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            //////////////////////

            try
            {
                // SaleDate is probed, and CategoryCode is added in the same transaction. Both are
                // nullable, so older Sale rows read NULL in each.
                database.ExecuteSqlCommand("SELECT SaleDate FROM Sale LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE Sale ADD SaleDate DATETIME NULL",
                        "ALTER TABLE Sale ADD CategoryCode VARCHAR(30) NULL"
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }

            try
            {
                // Nine statements touch four tables. RedeemParity is added as nullable on
                // LoyaltyProgram and CustomerLoyalty and then every NULL is set to 0, so existing
                // rows read 0, while later inserts that leave it out still store NULL.
                database.ExecuteSqlCommand("SELECT Pending FROM CampaignActivation LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE CampaignActivation ADD Pending bit NOT NULL DEFAULT 0",
                        "ALTER TABLE CampaignActivation ADD Confirmed bit NOT NULL DEFAULT 0",
                        "ALTER TABLE CampaignActivation ADD Cancel bit NOT NULL DEFAULT 0",
                        "ALTER TABLE CampaignActivation ADD DateTime datetime NULL",
                        "ALTER TABLE ProgramTransaction ADD OfflineToken VARCHAR(50) NULL",
                        "ALTER TABLE LoyaltyProgram ADD RedeemParity decimal NULL",
                        "ALTER TABLE CustomerLoyalty ADD RedeemParity decimal NULL",
                        "UPDATE LoyaltyProgram SET RedeemParity = 0 WHERE RedeemParity IS NULL",
                        "UPDATE CustomerLoyalty SET RedeemParity = 0 WHERE RedeemParity IS NULL"
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }

            try
            {
                // Eight nullable columns on five tables: SaleItem, CampaignRuleCustomer,
                // CustomerLoyalty, CampaignBenefitDiscount and four on Campaign. A missing table
                // among them rolls back every one of the eight.
                database.ExecuteSqlCommand("SELECT Discount FROM SaleItem LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE SaleItem ADD Discount decimal NULL",
                        "ALTER TABLE CampaignRuleCustomer ADD LoyaltyCategoryId int NULL",
                        "ALTER TABLE CustomerLoyalty ADD CurrentCategoryId int NULL",
                        "ALTER TABLE CampaignBenefitDiscount ADD StoreCode varchar NULL",
                        "ALTER TABLE Campaign ADD DestinationSameStore bit NULL",
                        "ALTER TABLE Campaign ADD NoSaleDiscountOnly bit NULL",
                        "ALTER TABLE Campaign ADD BenefitBehavior int NULL",
                        "ALTER TABLE Campaign ADD FirstLogonLocation int NULL",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }

            try
            {
                // ItemNumber on SaleItem and PaymentNumber on SalePayment are added together.
                // Existing lines and payments keep NULL in both, since no value is filled in.
                database.ExecuteSqlCommand("SELECT ItemNumber FROM SaleItem LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE SaleItem ADD ItemNumber int NULL",
                        "ALTER TABLE SalePayment ADD PaymentNumber int NULL",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }

            try
            {
                // A single nullable varchar on CampaignBenefitDiscount, probed by its own name.
                database.ExecuteSqlCommand("SELECT SourceTransactionNumber FROM CampaignBenefitDiscount LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE CampaignBenefitDiscount ADD SourceTransactionNumber varchar NULL",

                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }

            try
            {
                // ActivationQty has no default. The UPDATE that follows the ALTER sets every
                // existing activation to 1, while rows inserted afterwards that leave the column
                // out hold NULL. The three CampaignBenefitDiscount columns in the same step stay
                // NULL for existing rows.
                database.ExecuteSqlCommand("SELECT ActivationQty FROM CampaignActivation LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE CampaignActivation ADD ActivationQty int NULL",
                        "UPDATE CampaignActivation SET ActivationQty = 1",
                        "ALTER TABLE CampaignBenefitDiscount ADD UsedTransactionNumber varchar NULL",
                        "ALTER TABLE CampaignBenefitDiscount ADD UsedPending bit NULL",
                        "ALTER TABLE CampaignBenefitDiscount ADD SourcePending bit NULL",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }

            try
            {
                // A single nullable bit on Campaign; existing campaigns read NULL.
                database.ExecuteSqlCommand("SELECT MinimumValueUseRule FROM Campaign LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE Campaign ADD MinimumValueUseRule bit NULL",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }

            try
            {
                // Path is added to ClientInfo as nullable varchar with no length, so existing rows
                // read NULL.
                database.ExecuteSqlCommand("SELECT Path FROM ClientInfo LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE ClientInfo ADD Path varchar NULL",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }

            // Client revision must be added after other fields to avoid errors in updating old clients
            try
            {
                // The UPDATE spells the column REVISION. SQLite matches identifiers without regard
                // to case, so it addresses the Revision column that the ALTER just added with
                // default 0.
                database.ExecuteSqlCommand("SELECT Revision FROM ClientInfo LIMIT 1");

            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE ClientInfo ADD Revision int NOT NULL DEFAULT 0",
                        "UPDATE ClientInfo SET REVISION = 0 WHERE Revision IS NULL"
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }

                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }

            try
            {
                // Five nullable Campaign columns, gated on BenefitUseGrossValue. A failure on any
                // of them keeps none of the five.
                database.ExecuteSqlCommand("SELECT BenefitUseGrossValue FROM Campaign LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE Campaign ADD BenefitUseGrossValue bit NULL",
                        "ALTER TABLE Campaign ADD AutoExpireCustomerBenefit bit NULL",
                        "ALTER TABLE Campaign ADD BenefitOnShoppingCartOnly bit NULL",
                        "ALTER TABLE Campaign ADD ShoppingCartRestrictiveRuleOnly bit NULL",
                        "ALTER TABLE Campaign ADD CommercialDescription varchar NULL"
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }

                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }

            try
            {
                // The credit and debit flags are added as one pair, so a Campaign row either has
                // both columns or neither.
                database.ExecuteSqlCommand("SELECT DisableLoyaltyCredit FROM Campaign LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE Campaign ADD DisableLoyaltyCredit bit NULL",
                        "ALTER TABLE Campaign ADD DisableLoyaltyDebit bit NULL",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }

                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }

            try
            {
                database.ExecuteSqlCommand("SELECT CampaignId FROM CampaignBlackList LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "CREATE TABLE CampaignBlackList (Id int NOT NULL, TenantId int NOT NULL, CampaignId int NOT NULL, Document varchar(20) NULL, PRIMARY KEY (Id) FOREIGN KEY (CampaignId) REFERENCES Campaign (Id))",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }

                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }

            try
            {
                // The column is nullable with default 0. Existing rows read 0 from the default,
                // the UPDATE turns any remaining NULL into 0, and a later insert that supplies
                // NULL explicitly still stores NULL.
                database.ExecuteSqlCommand("SELECT MinimumQty FROM Campaign LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE Campaign ADD MinimumQty decimal NULL DEFAULT 0",
                        "UPDATE Campaign SET MinimumQty = 0 WHERE MinimumQty IS NULL"
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }

                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }

            try
            {
                // Pending and Confirmed are added to Sale without defaults, so sales recorded
                // before this step read NULL in both.
                database.ExecuteSqlCommand("SELECT Pending FROM Sale LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE Sale ADD Pending bit NULL",
                        "ALTER TABLE Sale ADD Confirmed bit NULL"
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }

                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }

            try
            {
                // FromClient is NOT NULL DEFAULT 0, so every existing CampaignBenefitDiscount row
                // reads 0 once the ALTER commits.
                database.ExecuteSqlCommand("SELECT FromClient FROM CampaignBenefitDiscount LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE CampaignBenefitDiscount ADD FromClient bit NOT NULL DEFAULT 0",
                        "UPDATE CampaignBenefitDiscount SET FromClient = 0 WHERE FromClient IS NULL"
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }

                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }

            try
            {
                // Four SaleItem columns and one Campaign column share this step. A missing
                // Campaign table therefore also keeps the SaleItem columns from being added.
                database.ExecuteSqlCommand("SELECT ServiceItem FROM SaleItem LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE SaleItem ADD ServiceItem bit NULL",
                        "ALTER TABLE SaleItem ADD EcommerceItem bit NULL",
                        "ALTER TABLE SaleItem ADD ServiceQty decimal NULL",
                        "ALTER TABLE SaleItem ADD EcommerceQty decimal NULL",
                        "ALTER TABLE Campaign ADD SaleCategoryCode varchar NULL",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }

            try
            {
                // Through the default, every blacklist row that existed before this step is
                // treated as type 1. ProductCode and GroupingId stay NULL for those rows.
                database.ExecuteSqlCommand("SELECT BlackListType FROM CampaignBlackList LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE CampaignBlackList ADD BlackListType int NOT NULL DEFAULT 1",
                        "UPDATE CampaignBlackList SET BlackListType = 1 WHERE BlackListType IS NULL",
                        "ALTER TABLE CampaignBlackList ADD ProductCode varchar NULL",
                        "ALTER TABLE CampaignBlackList ADD GroupingId int NULL",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }

                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }

            try
            {
                // CampaignDiscount is added to both SaleItem and Sale, gated on the SaleItem
                // column only.
                database.ExecuteSqlCommand("SELECT CampaignDiscount FROM SaleItem LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE SaleItem ADD CampaignDiscount decimal NULL",
                        "ALTER TABLE Sale ADD CampaignDiscount decimal NULL",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }

                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }

            try
            {
                // Three nullable Sale columns, probed by TransactionNumber. Sales that existed
                // earlier read NULL for ServerSaleId and Uploaded.
                database.ExecuteSqlCommand("SELECT TransactionNumber FROM Sale LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE Sale ADD TransactionNumber varchar NULL",
                        "ALTER TABLE Sale ADD ServerSaleId int NULL",
                        "ALTER TABLE Sale ADD Uploaded bit NULL"
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }

                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }

            try
            {
                // MobileAppOnly and RequestMobileToken are added as one pair of nullable bits.
                database.ExecuteSqlCommand("SELECT MobileAppOnly FROM Campaign LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE Campaign ADD MobileAppOnly bit NULL",
                        "ALTER TABLE Campaign ADD RequestMobileToken bit NULL"
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }

                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            // A one-column step with the same shape as the others. Its probe and its ALTER name
            // the same column, so once it commits the step is skipped on every later start.
            try
            {
                database.ExecuteSqlCommand("SELECT UseOriginalPrice FROM Campaign LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE Campaign ADD UseOriginalPrice bit NULL"
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }

                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            // One Campaign bit and two CampaignBenefitProduct columns. The probe is on Campaign,
            // so a file whose CampaignBenefitProduct is missing records an error and gets none of
            // the three.
            try
            {
                database.ExecuteSqlCommand("SELECT MinimumQtyExceptRule FROM Campaign LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE Campaign ADD MinimumQtyExceptRule bit NULL",
                        "ALTER TABLE CampaignBenefitProduct ADD PromotionalItem bit NULL",
                        "ALTER TABLE CampaignBenefitProduct ADD PromotionalDescription varchar NULL"
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }

                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            // Id is the only primary-key column. LoyaltyProgramId has no foreign-key clause, so
            // nothing ties an exception row to an existing program.
            try
            {
                database.ExecuteSqlCommand("SELECT Id FROM LoyaltySaleCategoryException LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "CREATE TABLE LoyaltySaleCategoryException (Id int NOT NULL, LoyaltyProgramId int NOT NULL, SaleCategoryCode varchar(20) NULL, ExcludeLoyalty bit NOT NULL, ExcludeCampaign bit NOT NULL, PRIMARY KEY (Id))",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }

                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            // This probe is on Sale. The earlier TerminalCode probe was on ClientInfo, so the two
            // steps are independent despite the shared column name.
            try
            {
                database.ExecuteSqlCommand("SELECT TerminalCode FROM Sale LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE Sale ADD TerminalCode varchar NULL",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }

                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            // DiscountAverage is declared decimal, which SQLite stores with numeric affinity, and
            // is NULL for existing rows.
            try
            {
                database.ExecuteSqlCommand("SELECT DiscountAverage FROM CampaignBenefitDiscount LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE CampaignBenefitDiscount ADD DiscountAverage decimal NULL",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }

                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }

            // Store is created here without TenantId, GroupId or UtcOffset. Later steps add those
            // by ALTER, each behind its own probe.
            try
            {
                database.ExecuteSqlCommand("SELECT Id FROM Store LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "CREATE TABLE Store (Id int NOT NULL, Document varchar(30) NULL, StoreCode varchar(12) NULL, StoreName varchar(200) NULL, ZipCode varchar(10) NULL, Address varchar(200) NULL, Number varchar(30) NULL, AdditionalInfo varchar(100) NULL, Address2 varchar(200) NULL, City varchar(200) NULL, State varchar(100) NULL, Country varchar(200) NULL, Active bit NOT NULL, PRIMARY KEY (Id))"
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }

                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }

            // The step is gated on Product.Description, yet it also alters Tenant. Active is added
            // with default 1 and any NULL is then set to 1, and ParentTenantId is added as
            // nullable. A file without a Tenant table fails the whole step and gets neither
            // Product column.
            try
            {
                database.ExecuteSqlCommand("SELECT Description FROM Product LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE Product ADD Description varchar(200) NULL",
                        "ALTER TABLE Product ADD DesignerCode varchar(30) NULL",
                        "ALTER TABLE Tenant ADD Active BIT NULL DEFAULT 1",
                        "UPDATE Tenant SET Active = 1 WHERE Active IS NULL",
                        "ALTER TABLE Tenant ADD ParentTenantId int NULL",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }

                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }

            // Five identically shaped tables are created in one transaction behind a probe on
            // Category1 alone. A later step adds TenantId to all five, again probing only
            // Category1.
            try
            {
                database.ExecuteSqlCommand("SELECT Id FROM Category1 LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "CREATE TABLE Category1 (Id int NOT NULL, Code varchar(30) NOT NULL, Description varchar(100) NOT NULL, PRIMARY KEY (Id))",
                        "CREATE TABLE Category2 (Id int NOT NULL, Code varchar(30) NOT NULL, Description varchar(100) NOT NULL, PRIMARY KEY (Id))",
                        "CREATE TABLE Category3 (Id int NOT NULL, Code varchar(30) NOT NULL, Description varchar(100) NOT NULL, PRIMARY KEY (Id))",
                        "CREATE TABLE Category4 (Id int NOT NULL, Code varchar(30) NOT NULL, Description varchar(100) NOT NULL, PRIMARY KEY (Id))",
                        "CREATE TABLE Category5 (Id int NOT NULL, Code varchar(30) NOT NULL, Description varchar(100) NOT NULL, PRIMARY KEY (Id))"
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }

                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }

            // PointLifeTime defaults to 0 for existing programs. RequestTokenOnRedeem and Pin stay
            // NULL until something writes them, and Pin's declared length of 8 is not enforced by
            // SQLite.
            try
            {
                database.ExecuteSqlCommand("SELECT PointLifeTime FROM LoyaltyProgram LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE LoyaltyProgram ADD PointLifeTime int NOT NULL DEFAULT 0",
                        "UPDATE LoyaltyProgram SET PointLifeTime = 0 WHERE PointLifeTime IS NULL",
                        "ALTER TABLE LoyaltyProgram ADD RequestTokenOnRedeem BIT NULL",
                        "ALTER TABLE LoyaltyProgram ADD Pin varchar(8) NULL"
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }

                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }

            try
            {
                // tinyint only gives the column integer affinity in SQLite; no 0 to 255 range is
                // enforced. The other five columns are nullable bits.
                database.ExecuteSqlCommand("SELECT ConflictBehavior FROM Campaign LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE Campaign ADD ConflictBehavior tinyint NULL",
                        "ALTER TABLE Campaign ADD CalculatedRequestCustomerData bit NULL",
                        "ALTER TABLE Campaign ADD NoReturnSaleOnly bit NULL",
                        "ALTER TABLE Campaign ADD PromocodeSingleUse bit NULL",
                        "ALTER TABLE Campaign ADD NoPreviousBenefitItem bit NULL",
                        "ALTER TABLE Campaign ADD MarkedUpProductOnly bit NULL",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }

                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            try
            {
                // This is the largest step: 21 statements on six tables behind one probe. An error
                // in any of them, for instance a missing CampaignRulePromoCode table, rolls back
                // all 21.
                database.ExecuteSqlCommand("SELECT Category1Id FROM CampaignBenefitProduct LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE CampaignRuleStore ADD StoreId int NULL",
                        "ALTER TABLE CampaignRuleCustomer ADD CustomerCategoryId int NULL",
                        "ALTER TABLE CampaignBenefitProduct ADD Category1Id int NULL",
                        "ALTER TABLE CampaignBenefitProduct ADD Category2Id int NULL",
                        "ALTER TABLE CampaignBenefitProduct ADD Category3Id int NULL",
                        "ALTER TABLE CampaignBenefitProduct ADD Category4Id int NULL",
                        "ALTER TABLE CampaignBenefitProduct ADD Category5Id int NULL",
                        "ALTER TABLE CampaignBenefitProduct ADD ProductId int NULL",
                        "ALTER TABLE CampaignBenefitProduct ADD DiscountPercent decimal NULL",
                        "ALTER TABLE CampaignBenefitProduct ADD Cumulative bit NULL",
                        "ALTER TABLE CampaignBenefitProduct ADD FinalValue bit NULL",
                        "ALTER TABLE CampaignBenefitDiscount ADD CustomerId int NULL",
                        "ALTER TABLE CampaignBenefitDiscount ADD UsedTransactionId int NULL",
                        "ALTER TABLE CampaignBenefitDiscount ADD Pending bit NULL",
                        "ALTER TABLE CampaignBenefitDiscount ADD StoreId int NULL",
                        "ALTER TABLE CampaignBenefitDiscount ADD SourceTransactionId int NULL",
                        "ALTER TABLE CampaignBenefitDiscount ADD Expired bit NULL",
                        "ALTER TABLE CampaignRuleShoppingCart ADD ProductId int NULL",
                        "ALTER TABLE CampaignRuleShoppingCart ADD ExcludeFromBenefit bit NULL",
                        "ALTER TABLE CampaignRulePromoCode ADD UsedPending bit NOT NULL DEFAULT 0",
                        "UPDATE CampaignRulePromoCode SET UsedPending = 0 WHERE UsedPending IS NULL"
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }

                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }

            try
            {
                // Runs on every start, outside any step, because CampaignBenefitDiscount.Pending
                // is added above as nullable with no default. It turns each NULL into 0. Its
                // errors, such as a missing column after that step rolled back, are discarded
                // without adding to messages.
                database.ExecuteSqlCommand("UPDATE CampaignBenefitDiscount SET Pending = 0 WHERE Pending IS NULL");
            }
            catch
            { }

            try
            {
                // A single nullable Campaign bit, placed just before the Campaign schema rewrite
                // below.
                database.ExecuteSqlCommand("SELECT MinimumQtyUseRule FROM Campaign LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE Campaign ADD MinimumQtyUseRule bit NULL"
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }

                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }

            // SQLite doesn't support dropping existing columns; only way to ensure in AutoMigration is re-creating table with columns in the corrent order
            // Some libs like sqlite-net does that, but we are relying on EntityFramework 6.1 and the provided System.Data.Entity.Core.SQLite
            // which is a subset of EntityFramework 6.0.2 with SQLite support added
            // LoyaltyProgramId in Campaign table must be nullable to allow Cashback periods
            try
            {
                // The raw ADO.NET command and reader below need an open connection.
                // DbConnection.Open throws if the connection is already open, and any exception in
                // this block reaches the rethrow below.
                database.Connection.Open();
                using (DbCommand cmd = database.Connection.CreateCommand())
                {
                    // table_info returns one row per column: field 1 holds the name and field 3
                    // the notnull flag, which is 1 for a NOT NULL column. The rewrite therefore
                    // runs only while LoyaltyProgramId is still NOT NULL, and is skipped on every
                    // start after it has taken effect.
                    cmd.CommandText = "PRAGMA table_info('Campaign')";
                    using (var dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            if ((!dr.IsDBNull(1)) && (dr.GetString(1) == "LoyaltyProgramId")
                                && (!dr.IsDBNull(3)) && dr.GetInt32(3) == 1)
                            {
                                using (var txn = database.BeginTransaction())
                                {
                                    // With writable_schema on, NOT NULL is taken off
                                    // LoyaltyProgramId in the CREATE TABLE text kept in
                                    // sqlite_master, and no row in Campaign is copied or touched.
                                    // SQLite reads stored rows by column position, so the rest of
                                    // the text, with every column in the physical order in which
                                    // it was created or added, is kept as it is.
                                    var cmds = new[]
                                    {
                                        "PRAGMA writable_schema = 1",
                                        "UPDATE SQLITE_MASTER SET SQL = REPLACE(SQL, '[LoyaltyProgramId] int NOT NULL', '[LoyaltyProgramId] int') WHERE NAME = 'Campaign'",
                                        "PRAGMA writable_schema = 0"
                                    };

                                    try
                                    {
                                        // The text replaced is exactly what CreateDatabase writes
                                        // for a non-nullable int property, formatted as
                                        // "[LoyaltyProgramId] int NOT NULL". A table whose stored
                                        // text is spelled any other way keeps that text, the flag
                                        // stays 1, and the replacement is tried again on each
                                        // start.
                                        using (DbCommand dbCmd = database.Connection.CreateCommand())
                                        {
                                            foreach (string updCmd in cmds)
                                            {
                                                command = updCmd;
                                                dbCmd.CommandText = updCmd;
                                                dbCmd.ExecuteNonQuery();
                                            }
                                        }
                                        txn.Commit();
                                    }
                                    catch (Exception ex)
                                    {
                                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                                        txn.Rollback();
                                    }
                                }
                            }
                        }
                    }
                }

                // The connection keeps the schema it read when it opened, so it is opened again to
                // read the rewritten text. Otherwise the next ALTER TABLE on Campaign would insert
                // its column at an offset of the old text.
                database.Connection.Close();
                // From here on the connection stays open. The remaining ExecuteSqlCommand and
                // BeginTransaction calls use it in that state.
                database.Connection.Open();
            }
            catch (Exception)
            {
                // Rethrowing sends the exception out of UpdateModel. The later steps, the return
                // value and the assignment to UpdateMessages are then all skipped, and
                // InitializeDatabase's empty catch drops the exception.
                throw;
            }

            try
            {
                // LoyaltyProgram.StoreGroupId and Store.GroupId are added together, so both sides
                // of the grouping appear in the same commit.
                database.ExecuteSqlCommand("SELECT StoreGroupId FROM LoyaltyProgram LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE LoyaltyProgram ADD StoreGroupId int NULL",
                        "ALTER TABLE Store ADD GroupId int NULL"
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }

                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }

            try
            {
                // Id is the single primary key, and CampaignId references Campaign. As with the
                // other CREATE TABLE steps, SQLite enforces that reference only while foreign-key
                // checking is on.
                database.ExecuteSqlCommand("SELECT Id FROM CampaignBenefitPromocode LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "CREATE TABLE CampaignBenefitPromocode (Id int NOT NULL, CampaignId int NOT NULL, Promocode varchar(50) NOT NULL, CustomerId int NULL, CustomerDocument varchar(30) NULL, SourceTransactionId int NULL, SourceTransactionNumber varchar(16) NULL, SourcePending bit NOT NULL, PRIMARY KEY (Id) FOREIGN KEY (CampaignId) REFERENCES Campaign (Id))",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }

                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }

            try
            {
                // BenefitPromocode is a nullable Campaign bit, added in a step separate from the
                // CampaignBenefitPromocode table above, so either can succeed without the other.
                database.ExecuteSqlCommand("SELECT BenefitPromocode FROM Campaign LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE Campaign ADD BenefitPromocode bit NULL",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }

                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }

            //Campo adicionado em 09-05-2017 para auditar o código do promocode da Campaign nas Activation
            try
            {
                // A nullable Promocode column on CampaignActivation, declared varchar(50) to match
                // CampaignBenefitPromocode.Promocode.
                database.ExecuteSqlCommand("SELECT Promocode FROM CampaignActivation LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE CampaignActivation ADD Promocode varchar(50) NULL",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }

                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            //////////////////////

            //Campos adicionados em 16-05-2017 para auditar as quantidades de items do Shopping elegíveis para cumulability
            try
            {
                // CumulativeCount is added to two tables in one step. smallint has integer
                // affinity in SQLite and no enforced range.
                database.ExecuteSqlCommand("SELECT CumulativeCount FROM CampaignBenefitDiscount LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE CampaignBenefitDiscount ADD CumulativeCount smallint NULL",
                        "ALTER TABLE CampaignBenefitProduct ADD CumulativeCount smallint NULL",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            //////////////////////

            // Tabela nova em 16-05-2017
            try
            {
                // Id is declared "integer" and is the table's single primary-key column. In SQLite
                // that makes it an alias of the rowid, so an insert without an Id gets one
                // assigned.
                database.ExecuteSqlCommand("SELECT Id FROM ConfirmTransaction LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "CREATE TABLE ConfirmTransaction (Id integer NOT NULL, TenantId int NOT NULL, StoreCode varchar(12) NOT NULL, TransactionNumber varchar(16) NOT NULL, Confirm bit NOT NULL, Cancel bit NOT NULL, DateTime datetime NULL, Retries int NOT NULL, PRIMARY KEY (Id))"
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            //////////////////////

            //Campo adicionado em 03-10-2017
            try
            {
                // SendLog and EcommerceType are both NOT NULL DEFAULT 0, so existing ClientInfo
                // rows read 0 in each. EcommerceType is tied to the SendLog probe, so a file that
                // already has SendLog skips this step and does not get EcommerceType here.
                database.ExecuteSqlCommand("SELECT SendLog FROM ClientInfo LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE ClientInfo ADD SendLog bit NOT NULL DEFAULT 0",
                        "UPDATE ClientInfo SET SendLog = 0 WHERE SendLog IS NULL",
                         //Campo adicionado em 02-02-2021 (e-Commerce)
                        "ALTER TABLE ClientInfo ADD EcommerceType int NOT NULL DEFAULT 0",
                        "UPDATE ClientInfo SET EcommerceType = 0 WHERE EcommerceType IS NULL"
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            //////////////////////

            //Campo adicionado em 03-10-2017
            try
            {
                // UtcOffset is a nullable INT on Store, NULL for existing stores.
                database.ExecuteSqlCommand("SELECT UtcOffset FROM Store LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE Store ADD UtcOffset INT NULL",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            //////////////////////

            // Campo novo em 04-12-2017 -> "NumParcelas" da issue #55557
            try
            {
                // Installments is a nullable tinyint on SalePayment. Existing payments read NULL.
                database.ExecuteSqlCommand("SELECT Installments FROM SalePayment LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE SalePayment ADD Installments tinyint NULL"
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            //////////////////////

            // Tabela nova em 05-12-2017
            try
            {
                // The primary key spans TenantId, CustomerId and CustomerInfoId, so the same
                // customer may appear once per CustomerInfoId within a tenant.
                database.ExecuteSqlCommand("SELECT CustomerId FROM CustomerStage LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "CREATE TABLE CustomerStage (TenantId int NOT NULL, CustomerId int NOT NULL, CustomerInfoId int NOT NULL, Document varchar, CustomerName varchar, BirthDate datetime NULL, Gender tinyint NOT NULL, MaritalState tinyint NOT NULL, Email varchar, Pin varchar, Loyal bit NOT NULL, PRIMARY KEY (TenantId, CustomerId, CustomerInfoId))"
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            //////////////////////

            // Tabela existente que recebeu campo novo em 06-12-2017
            try
            {
                // ProductBarcode is declared varchar(30); SQLite stores longer values unchanged.
                database.ExecuteSqlCommand("SELECT ProductBarcode FROM SaleItem LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE SaleItem ADD ProductBarcode varchar(30) NULL"
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            //////////////////////

            // Campo existente que foi adicionado em 09-01-2018
            try
            {
                // OfflineClient is NOT NULL DEFAULT 0, so every existing ClientInfo row reads 0.
                database.ExecuteSqlCommand("SELECT OfflineClient FROM ClientInfo LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE ClientInfo ADD OfflineClient bit NOT NULL DEFAULT 0",
                        "UPDATE ClientInfo SET OfflineClient = 0 WHERE OfflineClient IS NULL"
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            //////////////////////

            // Campo existente que foi adicionado em 10-01-2018
            try
            {
                // Gift is a nullable bit on SaleItem; existing items read NULL.
                database.ExecuteSqlCommand("SELECT Gift FROM SaleItem LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE SaleItem ADD Gift bit NULL"
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            //////////////////////

            //Campo adicionado em 29-01-2018
            try
            {
                // UseCostPrice is a nullable Campaign bit with no default.
                database.ExecuteSqlCommand("SELECT UseCostPrice FROM Campaign LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE Campaign ADD UseCostPrice bit NULL"
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            //////////////////////

            //Campo adicionado em 06-03-2018
            try
            {
                // Eight Campaign statements gated on CashbackCampaign.
                // CalculatedBenefitProductFinalValueCount defaults to 0, and the cashback dates,
                // flags and minimum stay NULL for existing campaigns.
                database.ExecuteSqlCommand("SELECT CashbackCampaign FROM Campaign LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE Campaign ADD CashbackCampaign bit NULL",
                        "ALTER TABLE Campaign ADD CalculatedBenefitProductFinalValueCount int NOT NULL DEFAULT 0",
                        "UPDATE Campaign SET CalculatedBenefitProductFinalValueCount = 0 WHERE CalculatedBenefitProductFinalValueCount IS NULL",
                         //Cashback
                        "ALTER TABLE Campaign ADD CashbackStartDate datetime NULL",
                        "ALTER TABLE Campaign ADD CashbackEndDate datetime NULL",
                        "ALTER TABLE Campaign ADD CashbackCumulative bit NULL",
                        "ALTER TABLE Campaign ADD ExchangeBehavior tinyint NULL",
                        "ALTER TABLE Campaign ADD CashbackMinimumValue decimal NULL",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            //////////////////////

            // Tabela nova para o CampaignAssociation
            try
            {
                // Both tables are created in one transaction, so CampaignAssociationItem never
                // exists without the CampaignAssociation table it references. CampaignId on the
                // item has no foreign-key clause.
                database.ExecuteSqlCommand("SELECT Id FROM CampaignAssociation LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                   {
                        "CREATE TABLE CampaignAssociation (Id int NOT NULL, Name varchar(200) NOT NULL, BenefitBehavior tinyint NULL, PRIMARY KEY (Id))",
                        "CREATE TABLE CampaignAssociationItem (Id int NOT NULL, CampaignAssociationId int NOT NULL, CampaignId int NOT NULL, PRIMARY KEY (Id) FOREIGN KEY (CampaignAssociationId) REFERENCES CampaignAssociation (Id))"
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            //////////////////////

            try
            {
                // LocalConnectionString is nullable, and UploadInventory defaults to 0. Both
                // depend on the LocalConnectionString probe.
                database.ExecuteSqlCommand("SELECT LocalConnectionString FROM ClientInfo LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE ClientInfo ADD LocalConnectionString varchar(200) NULL",
                        "ALTER TABLE ClientInfo ADD UploadInventory bit NOT NULL DEFAULT 0",
                        "UPDATE ClientInfo SET UploadInventory = 0 WHERE UploadInventory IS NULL"
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }

                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            //////////////////////

            //Campo adicionado em 05-01-2019
            try
            {
                // Each TenantId step adds the column as NOT NULL DEFAULT 0 to one table (or one
                // family of tables), so existing rows belong to tenant 0. Splitting the tables
                // into separate steps lets each one gain its column even when another table is
                // missing.
                database.ExecuteSqlCommand("SELECT TenantId FROM LoyaltyProgram LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE LoyaltyProgram ADD TenantId int NOT NULL DEFAULT 0",
                        "UPDATE LoyaltyProgram SET TenantId = 0 WHERE TenantId IS NULL"
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            //////////////////////

            //Campo adicionado em 05-01-2019
            try
            {
                // Same TenantId pattern for Campaign: existing campaigns are assigned tenant 0.
                database.ExecuteSqlCommand("SELECT TenantId FROM Campaign LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE Campaign ADD TenantId int NOT NULL DEFAULT 0",
                        "UPDATE Campaign SET TenantId = 0 WHERE TenantId IS NULL"
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            //////////////////////

            //Campo adicionado em 05-01-2019
            try
            {
                // Same TenantId pattern for Store, which was created without that column.
                database.ExecuteSqlCommand("SELECT TenantId FROM Store LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE Store ADD TenantId int NOT NULL DEFAULT 0",
                        "UPDATE Store SET TenantId = 0 WHERE TenantId IS NULL"
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }

                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            //////////////////////

            //Campo adicionado em 05-01-2019
            try
            {
                // Same TenantId pattern for Product; its probe and ALTER address only Product.
                database.ExecuteSqlCommand("SELECT TenantId FROM Product LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE Product ADD TenantId int NOT NULL DEFAULT 0",
                        "UPDATE Product SET TenantId = 0 WHERE TenantId IS NULL"
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            //////////////////////

            //Campo adicionado em 05-01-2019
            try
            {
                // CustomerLoyalty gains TenantId outside its composite primary key, so the key
                // stays LoyaltyProgramId plus CustomerId.
                database.ExecuteSqlCommand("SELECT TenantId FROM CustomerLoyalty LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE CustomerLoyalty ADD TenantId int NOT NULL DEFAULT 0",
                        "UPDATE CustomerLoyalty SET TenantId = 0 WHERE TenantId IS NULL"
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            //////////////////////

            //Campo adicionado em 05-01-2019
            try
            {
                // Same TenantId pattern for CampaignAssociation; CampaignAssociationItem is not
                // altered here.
                database.ExecuteSqlCommand("SELECT TenantId FROM CampaignAssociation LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE CampaignAssociation ADD TenantId int NOT NULL DEFAULT 0",
                        "UPDATE CampaignAssociation SET TenantId = 0 WHERE TenantId IS NULL"
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            //////////////////////

            //Campo adicionado em 05-01-2019
            try
            {
                // Ten statements add TenantId to Category1 through Category5, with the probe on
                // Category1 only. A missing Category3, for example, rolls back the column on all
                // five.
                database.ExecuteSqlCommand("SELECT TenantId FROM Category1 LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE Category1 ADD TenantId int NOT NULL DEFAULT 0",
                        "UPDATE Category1 SET TenantId = 0 WHERE TenantId IS NULL",
                         "ALTER TABLE Category2 ADD TenantId int NOT NULL DEFAULT 0",
                        "UPDATE Category2 SET TenantId = 0 WHERE TenantId IS NULL",
                         "ALTER TABLE Category3 ADD TenantId int NOT NULL DEFAULT 0",
                        "UPDATE Category3 SET TenantId = 0 WHERE TenantId IS NULL",
                         "ALTER TABLE Category4 ADD TenantId int NOT NULL DEFAULT 0",
                        "UPDATE Category4 SET TenantId = 0 WHERE TenantId IS NULL",
                         "ALTER TABLE Category5 ADD TenantId int NOT NULL DEFAULT 0",
                        "UPDATE Category5 SET TenantId = 0 WHERE TenantId IS NULL",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            //////////////////////

            //Campo adicionado em 05-01-2019
            try
            {
                // Same TenantId pattern for CampaignBlackList, which already holds a nullable
                // TenantId declared NOT NULL only in its CREATE text.
                database.ExecuteSqlCommand("SELECT TenantId FROM CampaignBlackList LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE CampaignBlackList ADD TenantId int NOT NULL DEFAULT 0",
                        "UPDATE CampaignBlackList SET TenantId = 0 WHERE TenantId IS NULL"
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            //////////////////////

            //Campo novo na engine de Cashback para lançar Discount para produto
            //Campo adicionado em 22-08-2019
           try
            {
                // The counter defaults to 0, so existing campaigns read 0 until something
                // recomputes it. No UPDATE here derives it from child rows.
                database.ExecuteSqlCommand("SELECT CalculatedBenefitDiscountOnProductCount FROM Campaign LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE Campaign ADD CalculatedBenefitDiscountOnProductCount int NOT NULL DEFAULT 0",
                        "UPDATE Campaign SET CalculatedBenefitDiscountOnProductCount = 0 WHERE CalculatedBenefitDiscountOnProductCount IS NULL"
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            //////////////////////

            //Campo adicionado em 21-08-2019
            try
            {
                // LastInventoryUpload is a nullable datetime; existing ClientInfo rows read NULL.
                database.ExecuteSqlCommand("SELECT LastInventoryUpload FROM ClientInfo LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE ClientInfo ADD LastInventoryUpload datetime NULL",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }

                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            /////////////////////

            //Campo novo em 13-10-2020
            try
            {
                // SourcePaymentCode is declared varchar(10) on SalePayment, and existing payments
                // read NULL.
                database.ExecuteSqlCommand("SELECT SourcePaymentCode FROM SalePayment LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE SalePayment ADD SourcePaymentCode varchar(10) NULL",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }

                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            /////////////////////

            //Campo adicionado para processo de Troca/Devolução em 09-12-2020
            try
            {
                // CashbackDays is a nullable int on Campaign with no default.
                database.ExecuteSqlCommand("SELECT CashbackDays FROM Campaign LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE Campaign ADD CashbackDays int NULL",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }

                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            /////////////////////


            //Campo novo engine Cashback em 20-01-2021
            try
            {
                // Two nullable bits on LoyaltyProgram, gated on ExpiresNotUsed.
                database.ExecuteSqlCommand("SELECT ExpiresNotUsed FROM LoyaltyProgram LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE LoyaltyProgram ADD ExpiresNotUsed BIT NULL",
                        "ALTER TABLE LoyaltyProgram ADD DisableCampaignOnRedeem BIT NULL", //Campo novo em 22-01-2021
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            /////////////////////

            //Campo novo engine Cashback em 28-01-2021
            try
            {
                // Eight statements, seven on Campaign and one on CampaignRulePayment, including
                // CustomerRuleIntegrationType. An error in any of them rolls back all eight.
                database.ExecuteSqlCommand("SELECT MinimumQtyUseMultiple FROM Campaign LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE Campaign ADD MinimumQtyUseMultiple bit NULL",
                        "ALTER TABLE Campaign ADD BenefitRecurrenceMultiplier int NULL",
                        "ALTER TABLE Campaign ADD BenefitPromocodeCumulative bit NULL",
                        "ALTER TABLE Campaign ADD CashbackDaysStart int NULL",
                        "ALTER TABLE Campaign ADD CustomerRuleIntegrationType tinyint NULL",
                        "ALTER TABLE Campaign ADD CustomerActivationType tinyint NULL",
                        "ALTER TABLE Campaign ADD CampaignRoundType tinyint NULL",
                        "ALTER TABLE CampaignRulePayment ADD CurrentPaymentDiscountOnly bit NULL",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            /////////////////////

            try
            {
                // When the step above committed, this probe finds the column and the step is
                // skipped. It runs only when that step did not commit, and then adds
                // CustomerRuleIntegrationType alone, independent of the other seven columns.
                database.ExecuteSqlCommand("SELECT CustomerRuleIntegrationType FROM Campaign LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE Campaign ADD CustomerRuleIntegrationType tinyint NULL",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }


            // Tabela nova em 02-02-2021
            try
            {
                // The statement spans several lines joined with line breaks, which SQLite treats
                // as whitespace. Id is declared INTEGER with a single-column primary key, making
                // it the rowid alias. Files created by this step already hold
                // FindSellerByCepCustomer and both RequestConfirmation columns, so the later
                // probes for them succeed.
                database.ExecuteSqlCommand("SELECT StoreId FROM StoreFlags LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "CREATE TABLE StoreFlags (\r\n" +
                        "                            Id                            INTEGER NOT NULL,\r\n" +
                        "                            StoreId                       INTEGER NOT NULL,\r\n" +
                        "                            CustomFlag1                   BIT     NOT NULL,\r\n" +
                        "                            CustomFlag2                   BIT     NOT NULL,\r\n" +
                        "                            Loyalty                       BIT     NOT NULL,\r\n" +
                        "                            Credit                        BIT     NOT NULL,\r\n" +
                        "                            CampaignOnItem                BIT     NOT NULL,\r\n" +
                        "                            CampaignBeforePayment         BIT     NOT NULL,\r\n" +
                        "                            CampaignButton                BIT     NOT NULL,\r\n" +
                        "                            UploadSalesman                BIT     NOT NULL,\r\n" +
                        "                            EcommerceSplitDiscount        BIT     NOT NULL,\r\n" +
                        "                            InStorePickup                 BIT     NOT NULL,\r\n" +
                        "                            InStorePickupCurrentOnly      BIT     NOT NULL,\r\n" +
                        "                            InStorePickupConfirm          BIT     NOT NULL,\r\n" +
                        "                            DistributeCampaignDiscount    BIT     NOT NULL,\r\n" +
                        "                            CampaignOnReturnItem          BIT     NOT NULL,\r\n" +
                        "                            BlockClientVersion            BIT     NOT NULL,\r\n" +
                        "                            BlockUserProgramsVersion      BIT     NOT NULL,\r\n" +
                        "                            CurrentClientVersion          VARCHAR,\r\n" +
                        "                            CurrentUserProgramsVersion    INT     NOT NULL,\r\n" +
                        "                            EcommerceConfirmAddress       BIT     NOT NULL,\r\n" +
                        "                            EcommerceForceCustomer        BIT     NOT NULL,\r\n" +
                        "                            EcommerceShippingFirstItem    BIT     NOT NULL,\r\n" +
                        "                            EcommerceFreeShippingCustomer BIT     NOT NULL,\r\n" +
                        "                            EcommerceInvoiceSale          BIT     NOT NULL,\r\n" +
                        "                            EcommerceShowStoreDelivery    BIT     NOT NULL,\r\n" +
                        "                            ClientUpdated                 BIT     NOT NULL,\r\n" +
                        "                            FindSellerByCepCustomer       BIT     NOT NULL,\r\n" +
                        "                            RequestConfirmationPhoneNumber BIT     NOT NULL,\r\n" +
                        "                            RequestConfirmationEmail      BIT     NOT NULL,\r\n" +
                        "                            PRIMARY KEY (\r\n" +
                        "                                Id\r\n" +
                        "                            )\r\n" +
                        "                        )"
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }

            //Campo novo em 21-4-2021

            try
            {
                // On a file that has this column, the UPDATE on the next line also runs on every
                // start and turns any NULL into 0. If the column is missing, the SELECT throws
                // first and the catch adds the column as NOT NULL DEFAULT 0.
                database.ExecuteSqlCommand("SELECT FindSellerByCepCustomer FROM StoreFlags LIMIT 1");
                // This UPDATE shares the probe's try block. If it throws while the column exists,
                // the catch attempts the ALTER, which then records its own error entry.
                database.ExecuteSqlCommand("UPDATE StoreFlags SET FindSellerByCepCustomer=0 WHERE FindSellerByCepCustomer is null");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE StoreFlags ADD FindSellerByCepCustomer BIT NOT NULL DEFAULT 0",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            //////////
            //Campo novo engine Cashback em 13-03-2021
            try
            {
                // Naming both columns in one probe makes it fail when either is missing, and the
                // step then adds both.
                database.ExecuteSqlCommand("SELECT MinimumInstallments, MaxInstallments FROM CampaignRulePayment LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE CampaignRulePayment ADD MinimumInstallments TINYINT NULL",
                        "ALTER TABLE CampaignRulePayment ADD MaxInstallments TINYINT NULL",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            //Campo novo em 12/4/2021
            try
            {
                // Both columns are nullable bits here, unlike the NOT NULL form in the StoreFlags
                // CREATE TABLE above. That CREATE already includes them, so this step runs only
                // for tables that lack them.
                database.ExecuteSqlCommand("SELECT RequestConfirmationPhoneNumber FROM StoreFlags LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {"ALTER TABLE StoreFlags ADD RequestConfirmationPhoneNumber BIT NULL",
                    "ALTER TABLE StoreFlags ADD RequestConfirmationEmail BIT NULL"};
                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            //////
            //Engine Cashback alteracao em 04-05-2021
            try
            {
                // CampaignSaleCategory declares no PRIMARY KEY, so SQLite keys it by its implicit
                // rowid and accepts duplicate Id values. The bracketed column name in the ALTER is
                // the same identifier without brackets.
                database.ExecuteSqlCommand("SELECT CalculatedSaleCategoryCount FROM Campaign LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE Campaign ADD [CalculatedSaleCategoryCount] int NOT NULL DEFAULT 0",
                        "CREATE TABLE CampaignSaleCategory (Id int NOT NULL, CampaignId int NOT NULL, SaleCategoryId int NOT NULL, SaleCategoryCode varchar(20) NOT NULL)",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            //Campo novo em 03-06-2021 (Retries)
            try
            {
                // Either probe failing sends the step to add Retries to both Sale and
                // ProgramTransaction, each with default 0.
                database.ExecuteSqlCommand("SELECT Retries FROM Sale LIMIT 1");
                database.ExecuteSqlCommand("SELECT Retries FROM ProgramTransaction LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE Sale ADD Retries int NOT NULL DEFAULT 0",
                        "ALTER TABLE ProgramTransaction ADD Retries int NOT NULL DEFAULT 0"
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }

            //Engine Cashback alteracao em 2021-06-07
            try
            {
                // CalculatedScaleProductReprice and ScaleProductReprice are nullable.
                // CampaignBenefitScaleReprice is created without a primary key, so it relies on
                // the rowid.
                database.ExecuteSqlCommand("SELECT CalculatedScaleProductReprice FROM Campaign LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE Campaign ADD [CalculatedScaleProductReprice] INT NULL",
                        "ALTER TABLE Campaign ADD [ScaleProductReprice] BIT NULL",
                        "CREATE TABLE CampaignBenefitScaleReprice (Id int NOT NULL, CampaignId int NOT NULL, Code nvarchar(30) NULL, Quantity INT NOT NULL, UnitPrice decimal, DiscountPercent decimal)",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            //Campo novo em 19-07-2021 (Ambiente)
            try
            {
                // Every existing row first gets 'moda' from the default, then the three UPDATEs
                // overwrite matching rows in order. A row matching one of the username patterns
                // and also the url pattern ends with 'stage', the last write. SQLite's LIKE
                // ignores case for ASCII letters.
                database.ExecuteSqlCommand("SELECT Environment FROM ClientInfo LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE ClientInfo ADD Environment varchar(30) NOT NULL DEFAULT 'moda'",
                        "update ClientInfo set Environment='food'  where username like '%foodchainone@%'",
                        "update ClientInfo set Environment='food'  where username like '%foodchaintwo@%'",
                        "update ClientInfo set Environment='stage' where url like '%stage.%'",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            //Engine Cashback alteracao em 2021-07-12
            try
            {
                // ReferenceCode is added to CampaignBenefitProduct and CampaignRuleShoppingCart in
                // one commit, with the probe on the first table.
                database.ExecuteSqlCommand("SELECT ReferenceCode FROM CampaignBenefitProduct LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE CampaignBenefitProduct ADD ReferenceCode varchar(30) NULL",
                        "ALTER TABLE CampaignRuleShoppingCart ADD ReferenceCode varchar(30) NULL",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            try
            {
                // SerieNumber is declared varchar(20) on Sale; existing sales read NULL.
                database.ExecuteSqlCommand("SELECT SerieNumber FROM Sale LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE Sale ADD SerieNumber varchar(20) NULL",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            //Campo novo em 20/08/2021 (3.Pagamento Campanha no Caixa)
            try
            {
                // CampaignPayment is a nullable bit on StoreFlags. StoreFlags as created above
                // lacks it, so every file passes through this step once.
                database.ExecuteSqlCommand("SELECT CampaignPayment FROM StoreFlags LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE StoreFlags ADD CampaignPayment BIT NULL",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            /////////////////////

            //Campo novo em 23-09-2021 (4.Campanha por Mercadoria/Quantidade)
            try
            {
                // BulkGoodsQty is a nullable Campaign bit. The one-element array still runs
                // through the shared loop and error format.
                database.ExecuteSqlCommand("SELECT BulkGoodsQty FROM Campaign LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]{"ALTER TABLE Campaign ADD BulkGoodsQty BIT NULL" };
                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
			// Campo novo em 23-09-2021
            try
            {
                // SaleNumber is declared VARCHAR(20) on ConfirmTransaction and is NULL for
                // existing rows.
                database.ExecuteSqlCommand("SELECT SaleNumber FROM ConfirmTransaction LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]
                    {
                        "ALTER TABLE ConfirmTransaction ADD SaleNumber VARCHAR(20) NULL",
                    };

                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }
            //Campo novo em 30-09-2021 (Catalogo forçar preco igual a tabela de preco)
            try
            {
                // The column is nullable with DEFAULT(0): existing campaigns read 0, and an
                // explicit NULL on insert is still stored as NULL.
                database.ExecuteSqlCommand("SELECT EnforcePricingOnCampaign FROM Campaign LIMIT 1");
            }
            catch
            {
                using (var txn = database.BeginTransaction())
                {
                    var commands = new[]{"ALTER TABLE Campaign ADD EnforcePricingOnCampaign BIT DEFAULT(0)" };
                    try
                    {
                        foreach (string cmd in commands)
                        {
                            command = cmd;
                            database.ExecuteSqlCommand(cmd);
                        }
                        txn.Commit();
                    }
                    catch (Exception ex)
                    {
                        messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                        txn.Rollback();
                    }
                }
            }

            /////////////////////
            returnValue = string.IsNullOrWhiteSpace(messages);
            // This batch runs on every call, with no probe in front of it. It fills NULLs in
            // Campaign with fixed values; for example, a row whose TotalActivationQty is NULL gets
            // 0. If any column it names is absent, the first UPDATE fails and nothing in the batch
            // is kept.
            using (var txn = database.BeginTransaction())
            {
                // The last two statements normalise ShoppingCartRuleOperator. A stored 1.5 renders
                // through printf as "1" and so does not compare equal to its value, and a stored 3
                // is not in (1, 2); both end up as 1.
                var commands = new[]
                {
                    // Fill Campaign missing fields.
                    "UPDATE Campaign SET " +
                    "ShoppingCartRuleOperator = IFNULL(ShoppingCartRuleOperator, 1), " +
                    "CustomerRuleOperator = IFNULL(CustomerRuleOperator, 1), " +
                    "PaymentRuleOperator = IFNULL(PaymentRuleOperator, 1), " +
                    "TotalActivationQty = IFNULL(TotalActivationQty, 0), " +
                    "CalculatedRuleShoppingCartCount = IFNULL(CalculatedRuleShoppingCartCount, 0), " +
                    "CalculatedRuleShoppingCartQtySum = IFNULL(CalculatedRuleShoppingCartQtySum, 0), " +
                    "CalculatedBenefitScaleCount = IFNULL(CalculatedBenefitScaleCount, 0), " +
                    "CalculatedRulePaymentCount = IFNULL(CalculatedRulePaymentCount, 0), " +
                    "CalculatedRulePromocodeCount = IFNULL(CalculatedRulePromocodeCount, 0), " +
                    "CalculatedRuleCustomerCount = IFNULL(CalculatedRuleCustomerCount, 0), " +
                    "CalculatedRuleStoreCount = IFNULL(CalculatedRuleStoreCount, 0), " +
                    "CalculatedRuleTimeCount = IFNULL(CalculatedRuleTimeCount, 0), " +
                    "CalculatedBenefitLoyaltyCount = IFNULL(CalculatedBenefitLoyaltyCount, 0), " +
                    "CalculatedBenefitDiscountCount = IFNULL(CalculatedBenefitDiscountCount, 0), " +
                    "CalculatedBenefitProductCount = IFNULL(CalculatedBenefitProductCount, 0)",

                    // ShoppingCartRuleOperator must not be null, AND/OR when migrating from clients using old version is always "AND"
                    // so as long the types and marking of existing database fields do not change in Model classes, the database structure
                    // can be changed via update commands at initializer
                    "UPDATE Campaign SET ShoppingCartRuleOperator = 1 WHERE ShoppingCartRuleOperator IS NULL",
                    "UPDATE Campaign SET ShoppingCartRuleOperator = 1 WHERE printf(\"%d\", ShoppingCartRuleOperator) != ShoppingCartRuleOperator",
                    "UPDATE Campaign SET ShoppingCartRuleOperator = 1 WHERE ShoppingCartRuleOperator NOT IN (1, 2)"
                };

                try
                {
                    foreach (string cmd in commands)
                    {
                        command = cmd;
                        database.ExecuteSqlCommand(cmd);
                    }
                    // Committing here makes the fill visible only after all four UPDATEs succeed.
                    txn.Commit();
                }
                catch (Exception ex)
                {
                    // An entry appended here is reported through UpdateMessages, but returnValue
                    // was taken earlier, so the method can still return true.
                    messages += String.Format("Command: {0}\r\nError: {1}\r\n\r\n", command, ex.GetCompleteExceptionMessage());
                    txn.Rollback();
                }
            }

            // UpdateMessages is replaced on every upgrade run, so it holds only this run's
            // failures, and an empty string means every step that ran succeeded.
            UpdateMessages = messages;
            return returnValue;
        }

        /// <summary>
        /// This writes one CREATE TABLE per store entity and then one CREATE INDEX (CREATE UNIQUE
        /// INDEX for a unique one) per named index.
        /// All the indexes are created after all the tables, so every table they refer to exists.
        /// </summary>
        private void CreateDatabase(Database database, DbModel model)
        {
            // Index will be collected.
            var indexes = new Dictionary<string, Index>();

            // Create the tables.
            foreach (EntityType entityType in model.StoreModel.EntityTypes)
            {
                // Gathers one line per column, then the primary-key line, then one line per
                // foreign key. The lines are joined with comma and newline into the table body.
                var columns = new List<string>();

                // Columns are written in the order the store model lists the properties, and that
                // order becomes the physical column order of the new table.
                foreach (EdmProperty property in entityType.Properties)
                {
                    // A HashSet is used so that UNIQUE is written once even when a property
                    // belongs to several unique indexes without a name.
                    var attributes = new HashSet<string>();

                    if (!property.Nullable)
                    {
                        attributes.Add("NOT NULL");
                    }

                    // Index annotations are read from the property's metadata. A property without
                    // an index annotation yields none, and its line carries only NOT NULL, if
                    // anything.
                    IEnumerable<IndexAnnotation> columnIndexes = property.MetadataProperties
                        .Select(x => x.Value)
                        .OfType<IndexAnnotation>();

                    // One IndexAnnotation can hold several IndexAttribute entries when a property
                    // belongs to more than one index, so each entry is handled separately.
                    foreach (IndexAnnotation indexAnnotation in columnIndexes)
                    {
                        foreach (IndexAttribute indexAttribute in indexAnnotation.Indexes)
                        {
                            // Uniqueness of an index without a name is applied to the single
                            // column. A named unique index becomes a CREATE UNIQUE INDEX below,
                            // over all its columns together.
                            if (indexAttribute.IsUnique && String.IsNullOrEmpty(indexAttribute.Name))
                            {
                                attributes.Add("UNIQUE");
                            }

                            // Only named indexes become CREATE INDEX statements. An unnamed,
                            // non-unique index adds nothing to the schema.
                            if (!String.IsNullOrEmpty(indexAttribute.Name))
                            {
                                Index index;
                                // The first property that names an index creates its entry and
                                // fixes its table and IsUnique; later properties with that name
                                // only append their column. For example, properties X then Y both
                                // in "IX_A" give columns (X, Y), in the order the properties are
                                // visited.
                                if (!indexes.TryGetValue(indexAttribute.Name, out index))
                                {
                                    index = new Index { Name = indexAttribute.Name, Table = entityType.Name, Columns = new List<string>(), IsUnique = indexAttribute.IsUnique };
                                    indexes.Add(index.Name, index);
                                }

                                index.Columns.Add(property.Name);
                            }
                        }
                    }

                    // Example: a non-nullable int Id with no index gives "    [Id] int NOT NULL".
                    // A nullable column with no attributes ends in a trailing space, which SQLite
                    // ignores.
                    columns.Add(String.Format("    [{0}] {1} {2}", property.Name, property.TypeName, String.Join(" ", attributes)));
                }

                // Key columns are joined in KeyProperties order without brackets. A type with no
                // key gets no PRIMARY KEY line, and SQLite then keys that table by its rowid.
                if (entityType.KeyProperties.Any())
                {
                    IEnumerable<string> cols = entityType.KeyProperties
                        .Select(x => x.Name);
                    columns.Add(String.Format("    PRIMARY KEY ({0})", String.Join(", ", cols)));
                }
              
                // Foreign keys for each table.
                foreach (AssociationType association in model.StoreModel.AssociationTypes)
                {
                    // An association's ToRole is its dependent end, so a match means this table
                    // holds the foreign-key columns. Every association is checked against every
                    // table.
                    if (association.Constraint.ToRole.Name == entityType.Name)
                    {
                        IEnumerable<string> thisColumns = association.Constraint.ToProperties.Select(x => x.Name);
                        IEnumerable<string> otherColumns = association.Constraint.FromProperties.Select(x => x.Name);
                        columns.Add(String.Format("    FOREIGN KEY ({0}) REFERENCES {1} ({2})", String.Join(", ", thisColumns), association.Constraint.FromRole.Name, String.Join(", ", otherColumns)));
                    }
                }

                // Each table is created as soon as its text is built, in the order
                // StoreModel.EntityTypes lists them. SQLite accepts a REFERENCES clause naming a
                // table that does not exist yet, so this order need not follow the foreign keys.
                var tableSql = String.Format("CREATE TABLE [{0}] (\n{1}\n);", entityType.Name, String.Join(",\n", columns));
                database.ExecuteSqlCommand(tableSql);
            }

            // Create the indexes.
            foreach (Index index in indexes.Values)
            {
                // The column list comes from the accumulated entry, in the order the properties
                // were visited.
                var columns = String.Join(", ", index.Columns);
                // Index and table names are written without brackets here. Example: a unique index
                // IX_Code on Product over Code and TenantId gives "CREATE UNIQUE INDEX IX_Code ON
                // Product (Code, TenantId);".
                var indexSql = String.Format("CREATE {0}INDEX {1} ON {2} ({3});", index.IsUnique ? "UNIQUE " : "", index.Name, index.Table, columns);
                database.ExecuteSqlCommand(indexSql);
            }
        }
    }
}
