/*
 * Entity Framework DbContext over the loyalty, campaign and sale tables, with one DbSet per
 * entity. Both constructors set a 180-second command timeout. Model building drops table-name
 * pluralization, maps every string property to varchar, and turns off database-generated values
 * for int properties, except those marked as integer columns. It also registers a SQLite
 * initializer built from the connection string and the model builder.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.ModelConfiguration;
using System.Data.Entity.ModelConfiguration.Configuration;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.Linq;

namespace Galritec.Model

{
    public class GalritecDataModelContainer : DbContext
    {
        /// <summary>
        /// containerName goes straight to DbContext, which accepts either a connection string or a
        /// name=... entry.
        /// </summary>
        public GalritecDataModelContainer(string containerName)
            : base(containerName)
        {
            // CommandTimeout is in seconds, so a command may run for up to three minutes before
            // timing out.
            Database.CommandTimeout = 180;
        }

        /// <summary>
        /// Reads the connection string named GalritecDataModelContainer from the application config
        /// file.
        /// </summary>
        public GalritecDataModelContainer()
            : base("name=GalritecDataModelContainer")
        {
            Database.CommandTimeout = 180;
        }
        
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Without this, an entity such as Tenant would map to a pluralized table name instead
            // of Tenant.
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();

            // Sets varchar as the column type for the string properties of every mapped entity.
            modelBuilder.Properties<string>().Configure(c => c.HasColumnType("varchar"));

            // Turns off database-generated values for int properties, so int keys must be set by
            // the caller. A property with a Column attribute whose TypeName is integer, in any
            // letter case, is left out. Example: [Column(TypeName = "INTEGER")] on Id keeps EF's
            // default, which for an int key is Identity.
            modelBuilder.Properties<int>()
                .Where(prop => !prop.GetCustomAttributes(false).OfType<ColumnAttribute>()
                    .Where(col => col.TypeName?.Equals("integer", System.StringComparison.InvariantCultureIgnoreCase) == true)
                    .Any())
                .Configure(c => c.HasDatabaseGeneratedOption(DatabaseGeneratedOption.None));
            // The initializer is registered here because it needs the model builder; EF caches the
            // model per context type, so this normally runs once rather than once per context
            // instance.
            Database.SetInitializer(new SqliteContextInitializer<GalritecDataModelContainer>(Database.Connection.ConnectionString, modelBuilder));
        }
    
        /// <summary>
        /// Each DbSet is named after its entity class, and with pluralization removed the table
        /// name matches it too.
        /// </summary>
        public virtual DbSet<ClientInfo> ClientInfo { get; set; }
        public virtual DbSet<Tenant> Tenant { get; set; }
        public virtual DbSet<LoyaltyProgram> LoyaltyProgram { get; set; }
        public virtual DbSet<Product> Product { get; set; }
        public virtual DbSet<CustomerLoyalty> CustomerLoyalty { get; set; }
        public virtual DbSet<Campaign> Campaign { get; set; }
        public virtual DbSet<CampaignBenefitDiscount> CampaignBenefitDiscount { get; set; }
        public virtual DbSet<CampaignBenefitLoyalty> CampaignBenefitLoyalty { get; set; }
        public virtual DbSet<CampaignBenefitProduct> CampaignBenefitProduct { get; set; }
        public virtual DbSet<CampaignRuleCustomer> CampaignRuleCustomer { get; set; }
        public virtual DbSet<CampaignRuleShoppingCart> CampaignRuleShoppingCart { get; set; }
        public virtual DbSet<CampaignRulePayment> CampaignRulePayment { get; set; }
        public virtual DbSet<CampaignRuleStore> CampaignRuleStore { get; set; }
        public virtual DbSet<CampaignGrouping> CampaignGrouping { get; set; }
        public virtual DbSet<CampaignGroupingItem> CampaignGroupingItem { get; set; }
        public virtual DbSet<CampaignBenefitScale> CampaignBenefitScale { get; set; }
        public virtual DbSet<CampaignRulePromoCode> CampaignRulePromoCode { get; set; }
        public virtual DbSet<CampaignRuleTime> CampaignRuleTime { get; set; }
        public virtual DbSet<CampaignActivation> CampaignActivation { get; set; }
        public virtual DbSet<ProgramTransaction> ProgramTransaction { get; set; }
        public virtual DbSet<Sale> Sale { get; set; }
        public virtual DbSet<SaleItem> SaleItem { get; set; }
        public virtual DbSet<SalePayment> SalePayment { get; set; }
        public virtual DbSet<CampaignBlackList> CampaignBlackList { get; set; }
        public virtual DbSet<LoyaltySaleCategoryException> LoyaltySaleCategoryException { get; set; }
        public virtual DbSet<Store> Store { get; set; }
        public virtual DbSet<Category1> Category1 { get; set; }
        public virtual DbSet<Category2> Category2 { get; set; }
        public virtual DbSet<Category3> Category3 { get; set; }
        public virtual DbSet<Category4> Category4 { get; set; }
        public virtual DbSet<Category5> Category5 { get; set; }
        public virtual DbSet<ConfirmTransaction> ConfirmTransaction { get; set; }
        public virtual DbSet<CustomerStage> CustomerStage { get; set; }
        public virtual DbSet<CampaignAssociation> CampaignAssociation { get; set; }
        public virtual DbSet<CampaignAssociationItem> CampaignAssociationItem { get; set; }
        public virtual DbSet<StoreFlags> StoreFlags { get; set; }
        public virtual DbSet<CampaignBenefitScaleReprice> CampaignBenefitScaleReprice { get; set; }
    }
}
