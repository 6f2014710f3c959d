/*
 * Empties the local offline tables. CleanOfflineData runs one DELETE per table against the given
 * Entity Framework Database and logs the start and the end. It reports the outcome as a bool
 * instead of throwing, so callers must check the result, because failures are only logged.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using Galritec.Client;

namespace Galritec.Model
{
    public static class GalritecDataExtension
    {
        /// <summary>
        /// Extension method on System.Data.Entity.Database that returns true when every statement
        /// runs, and false as soon as any one of them throws.
        /// </summary>
        public static bool CleanOfflineData(this Database database)
        {
            try
            {
                // Both messages are logged before any SQL runs, so the log shows that the run
                // started even if the first DELETE fails.
                Program.LogInfo("RECONFIGURAÇÃO REALIZADA.", true, true);
                Program.LogInfo("LIMPEZA DADOS OFFLINE: Iniciando processo.", true, true);

				// Each DELETE is a separate ExecuteSqlCommand call with no enclosing transaction
				// here. A failure at, say, the Sale statement therefore leaves the tables listed
				// above it already emptied and those below it untouched.
				database.ExecuteSqlCommand("DELETE FROM CampaignActivation;");
                database.ExecuteSqlCommand("DELETE FROM LoyaltySaleCategoryException;");
                database.ExecuteSqlCommand("DELETE FROM ConfirmTransaction;");
                database.ExecuteSqlCommand("DELETE FROM SalePayment;");
                database.ExecuteSqlCommand("DELETE FROM SaleItem;");
				database.ExecuteSqlCommand("DELETE FROM Sale;");
				database.ExecuteSqlCommand("DELETE FROM ProgramTransaction;");
				database.ExecuteSqlCommand("DELETE FROM LoyaltyProgram;");
				database.ExecuteSqlCommand("DELETE FROM CampaignAssociation;");
				database.ExecuteSqlCommand("DELETE FROM CampaignAssociationItem;");
				database.ExecuteSqlCommand("DELETE FROM CampaignBenefitDiscount;");
				database.ExecuteSqlCommand("DELETE FROM CampaignBenefitLoyalty;");
				database.ExecuteSqlCommand("DELETE FROM CampaignBenefitProduct;");
				database.ExecuteSqlCommand("DELETE FROM CampaignBenefitScale;");
				database.ExecuteSqlCommand("DELETE FROM CampaignBenefitScaleReprice;");
				database.ExecuteSqlCommand("DELETE FROM CampaignBlackList;");
				database.ExecuteSqlCommand("DELETE FROM CampaignGrouping;");
				database.ExecuteSqlCommand("DELETE FROM CampaignGroupingItem;");
				database.ExecuteSqlCommand("DELETE FROM CampaignRuleCustomer;");
				database.ExecuteSqlCommand("DELETE FROM CampaignRulePayment;");
				database.ExecuteSqlCommand("DELETE FROM CampaignRulePromoCode;");
				database.ExecuteSqlCommand("DELETE FROM CampaignRuleShoppingCart;");
				database.ExecuteSqlCommand("DELETE FROM CampaignRuleStore;");
				database.ExecuteSqlCommand("DELETE FROM CampaignRuleTime;");
				database.ExecuteSqlCommand("DELETE FROM Campaign;");
				database.ExecuteSqlCommand("DELETE FROM Category1;");
				database.ExecuteSqlCommand("DELETE FROM Category2;");
				database.ExecuteSqlCommand("DELETE FROM Category3;");
				database.ExecuteSqlCommand("DELETE FROM Category4;");
				database.ExecuteSqlCommand("DELETE FROM Category5;");
				database.ExecuteSqlCommand("DELETE FROM Product;");
				database.ExecuteSqlCommand("DELETE FROM CustomerLoyalty;");
				database.ExecuteSqlCommand("DELETE FROM CustomerStage;");
				database.ExecuteSqlCommand("DELETE FROM StoreFlags;");
                // Store and Tenant are cleared last. The statements run strictly in the listed
                // order, so reordering them changes which tables are already empty when a failure
                // stops the run.
                database.ExecuteSqlCommand("DELETE FROM Store;");
                database.ExecuteSqlCommand("DELETE FROM Tenant;");

                Program.LogInfo("LIMPEZA DADOS OFFLINE: Finalizada com sucesso.", true, true);
                return true;
            }
            catch (System.Exception ex)
            {
                // Catches every exception type and logs it with the text built by
                // GetCompleteExceptionMessage. The exception is swallowed, so the caller sees only
                // false.
                Program.LogInfo(string.Format("LIMPEZA DADOS OFFLINE: Falha na execução. {0}", ex.GetCompleteExceptionMessage(false)), true, true);
                return false;
            }
        }
    }
}
