/*
 * Campaign holds a promotion's header settings together with navigation collections for its rules,
 * benefits, activations and related campaigns, all mapped to database tables through
 * data-annotation attributes. The class has no logic beyond constructor setup and a display
 * string. Each rule and benefit row points back here through a CampaignId foreign key. Scalar
 * flags, limits and counters are read and written directly by other code, and most optional
 * settings are nullable so a stored row can leave them unset.
 */
namespace Galritec.Model
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// The rule, benefit, activation and black-list classes all reference this entity by
    /// CampaignId, and a campaign can point to another campaign through DestinationCampaignId.
    /// </summary>
    public class Campaign
    {
        /// <summary>
        /// Starts fourteen navigation collections as empty HashSets, so code can add rules or
        /// benefits to a new campaign without a null check; CampaignBenefitPromocode and
        /// CampaignBlackList are not set here and are null on a freshly constructed instance. None
        /// of the shown entity classes override Equals or GetHashCode, so each set compares by
        /// reference, and two separate objects with the same Id can both be added.
        /// </summary>
        public Campaign()
        {
            this.CampaignActivation = new HashSet<CampaignActivation>();
            this.CampaignBenefitLoyalty = new HashSet<CampaignBenefitLoyalty>();
            this.CampaignBenefitProduct = new HashSet<CampaignBenefitProduct>();
            this.CampaignBenefitDiscount = new HashSet<CampaignBenefitDiscount>();
            this.CampaignRuleStore = new HashSet<CampaignRuleStore>();
            this.CampaignRuleCustomer = new HashSet<CampaignRuleCustomer>();
            this.CampaignRuleShoppingCart = new HashSet<CampaignRuleShoppingCart>();
            this.CampaignRulePayment = new HashSet<CampaignRulePayment>();
            this.CampaignBenefitScale = new HashSet<CampaignBenefitScale>();
            this.CampaignRulePromoCode = new HashSet<CampaignRulePromoCode>();
            this.CampaignRuleTime = new HashSet<CampaignRuleTime>();
            this.CampaignSaleCategory = new HashSet<CampaignSaleCategory>();
            SourceCampaign = new HashSet<Campaign>();
            this.CampaignBenefitScaleReprice = new HashSet<CampaignBenefitScaleReprice>();
        }
        
        /// <summary>
        /// Primary key; while it is zero, ToString below falls back to the type name.
        /// </summary>
        [System.ComponentModel.DataAnnotations.KeyAttribute]
        public int Id { get; set; }
        /// <summary>
        /// Optional link to a loyalty program; null means the campaign is stored without one, and
        /// the LoyaltyProgram navigation then stays empty.
        /// </summary>
        public Nullable<int> LoyaltyProgramId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public CampaignTypeEnum CampaignType { get; set; }
        /// <summary>
        /// Non-nullable, so an unset value is DateTime.MinValue rather than null, unlike StartDate
        /// and EndDate, which can hold null.
        /// </summary>
        public System.DateTime CreationDate { get; set; }
        public Nullable<System.DateTime> StartDate { get; set; }
        public Nullable<System.DateTime> EndDate { get; set; }
        /// <summary>
        /// A byte, so the order is limited to 0–255.
        /// </summary>
        public byte PriorityOrder { get; set; }
        public bool Exclusive { get; set; }
        public decimal MinimumQty { get; set; }
        public decimal MinimumValue { get; set; }
        /// <summary>
        /// Nullable&lt;bool&gt; flags like this one have three states (null, true, false), and this
        /// class gives null no meaning of its own, so the code that reads them decides how to treat
        /// it.
        /// </summary>
        public Nullable<bool> MinimumValueUseRule { get; set; }

        /// <summary>
        /// Each rule group (customer, shopping cart, payment) has its own operator field; nothing
        /// in this class ties these values to whether that group's collection is empty.
        /// </summary>
        public RuleOperatorEnum CustomerRuleOperator { get; set; }
        public RuleOperatorEnum ShoppingCartRuleOperator { get; set; }
        public RuleOperatorEnum PaymentRuleOperator { get; set; }
        public string ReceiptText { get; set; }
        /// <summary>
        /// Plain integer limits; nothing in this class compares them against the CampaignActivation
        /// rows.
        /// </summary>
        public int TotalActivationQty { get; set; }
        public int CustomerActivationQty { get; set; }
        /// <summary>
        /// Key of another Campaign. The DestinationCampaign navigation has no mapping attributes,
        /// so its pairing with this column and with SourceCampaign relies on the mapper's naming
        /// conventions or on separate configuration.
        /// </summary>
        public Nullable<int> DestinationCampaignId { get; set; }
        public Nullable<int> DestinationDayLimit { get; set; }
        public Nullable<bool> DestinationConvertPercent { get; set; }
        public Nullable<System.DateTime> ChangedDate { get; set; }
        public Nullable<bool> RequestAuthorization { get; set; }
        public Nullable<bool> Optional { get; set; }
        public Nullable<bool> LoyalCustomerOnly { get; set; }
        public Nullable<bool> ValidCustomerOnly { get; set; }
        public Nullable<bool> HasEmailMarketing { get; set; }
        public Nullable<ActivationRecurrenceEnum> ActivationRecurrence { get; set; }
        public Nullable<bool> NoRule { get; set; }
        public Nullable<bool> NoBenefit { get; set; }
        public Nullable<bool> NoSaleDiscountOnly { get; set; }
        public Nullable<bool> DestinationSameStore { get; set; }
        public Nullable<BenefitBehaviorEnum> BenefitBehavior { get; set; }
        public Nullable<FirstLogonLocationEnum> FirstLogonLocation { get; set; }
        public Nullable<bool> AutoExpireCustomerBenefit { get; set; }
        public Nullable<bool> ShoppingCartRestrictiveRuleOnly { get; set; }
        public string CommercialDescription { get; set; }
        public Nullable<bool> BenefitOnShoppingCartOnly { get; set; }
        public Nullable<bool> BenefitUseGrossValue { get; set; }
        public Nullable<bool> DisableLoyaltyCredit { get; set; }
        public Nullable<bool> DisableLoyaltyDebit { get; set; }
        public string SaleCategoryCode { get; set; }
        public Nullable<bool> MobileAppOnly { get; set; }
        public Nullable<bool> RequestMobileToken { get; set; }
        public Nullable<bool> UseOriginalPrice { get; set; }
        public Nullable<bool> UseCostPrice { get; set; }
        public Nullable<bool> MinimumQtyExceptRule { get; set; }
        public Nullable<bool> MinimumQtyUseRule { get; set; }
        public Nullable<bool> BenefitPromocode { get; set; }
        public Nullable<bool> ScaleProductReprice { get; set; }
        /// <summary>
        /// The Calculated* members are stored values; nothing in this class recomputes them from
        /// the navigation collections, so they change only when a caller assigns them.
        /// </summary>
        public int CalculatedRuleShoppingCartCount { get; set; }
        public int CalculatedRuleShoppingCartQtySum { get; set; }
        public int CalculatedRulePaymentCount { get; set; }
        public int CalculatedRulePromocodeCount { get; set; }
        public int CalculatedRuleCustomerCount { get; set; }
        public int CalculatedRuleStoreCount { get; set; }
        public int CalculatedRuleTimeCount { get; set; }
        public int CalculatedBenefitLoyaltyCount { get; set; }
        public int CalculatedBenefitDiscountCount { get; set; }
        public int CalculatedBenefitScaleCount { get; set; }
        public int CalculatedBenefitProductCount { get; set; }
        public int CalculatedSaleCategoryCount { get; set; }
        public int CalculatedScaleProductReprice { get; set; }
        public Nullable<ConflictBehaviorEnum> ConflictBehavior { get; set; }
        public Nullable<bool> CalculatedRequestCustomerData { get; set; }
        public Nullable<bool> NoReturnSaleOnly { get; set; }
        public Nullable<bool> PromocodeSingleUse { get; set; }
        public Nullable<bool> NoPreviousBenefitItem { get; set; }
        public Nullable<bool> MarkedUpProductOnly { get; set; }
        public int CalculatedBenefitProductFinalValueCount { get; set; }
        public Nullable<bool> CashbackCampaign { get; set; }
        /// <summary>
        /// The cashback dates, minimum value and day counts are all nullable, so any of them can be
        /// absent even when CashbackCampaign is true.
        /// </summary>
        public Nullable<System.DateTime> CashbackStartDate { get; set; }
        public Nullable<System.DateTime> CashbackEndDate { get; set; }
        public Nullable<bool> CashbackCumulative { get; set; }
        public Nullable<ExchangeBehaviorEnum> ExchangeBehavior { get; set; }
        public Nullable<decimal> CashbackMinimumValue { get; set; }
        /// <summary>
        /// Tenant key stored as a plain integer with no navigation property.
        /// </summary>
        public int TenantId { get; set; }
        public int CalculatedBenefitDiscountOnProductCount { get; set; }
        public Nullable<int> CashbackDays { get; set; }
        public Nullable<bool> MinimumQtyUseMultiple { get; set; }
        public Nullable<int> BenefitRecurrenceMultiplier { get; set; }
        public Nullable<bool> BenefitPromocodeCumulative { get; set; }
        public Nullable<int> CashbackDaysStart { get; set; }
        public Nullable<CustomerRuleIntegrationTypeEnum> CustomerRuleIntegrationType { get; set; }
        public Nullable<CustomerActivationTypeEnum> CustomerActivationType { get; set; }
        public Nullable<CampaignRoundTypeEnum> CampaignRoundType { get; set; }
        /// <summary>
        /// Non-nullable flags that start as false on a new instance, unlike the
        /// Nullable&lt;bool&gt; settings above.
        /// </summary>
        public Boolean BulkGoodsQty { get; set; }
        public Boolean EnforcePricingOnCampaign { get; set; }


        /// <summary>
        /// Owning program, resolved through LoyaltyProgramId; InverseProperty pairs it with a
        /// collection named Campaign on LoyaltyProgram, so both sides describe one relationship.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.InversePropertyAttribute("Campaign")]
        [System.ComponentModel.DataAnnotations.Schema.ForeignKeyAttribute("LoyaltyProgramId")]
        public virtual LoyaltyProgram LoyaltyProgram { get; set; }
        public virtual ICollection<CampaignBenefitLoyalty> CampaignBenefitLoyalty { get; set; }
        public virtual ICollection<CampaignBenefitProduct> CampaignBenefitProduct { get; set; }
        public virtual ICollection<CampaignBenefitDiscount> CampaignBenefitDiscount { get; set; }
        public virtual ICollection<CampaignBenefitPromocode> CampaignBenefitPromocode { get; set; }
        public virtual ICollection<CampaignRuleStore> CampaignRuleStore { get; set; }
        public virtual ICollection<CampaignRuleCustomer> CampaignRuleCustomer { get; set; }
        public virtual ICollection<CampaignRuleShoppingCart> CampaignRuleShoppingCart { get; set; }
        public virtual ICollection<CampaignRulePayment> CampaignRulePayment { get; set; }
        public virtual ICollection<CampaignBenefitScale> CampaignBenefitScale { get; set; }
        public virtual ICollection<CampaignRulePromoCode> CampaignRulePromoCode { get; set; }
        public virtual ICollection<CampaignRuleTime> CampaignRuleTime { get; set; }
        public virtual ICollection<CampaignActivation> CampaignActivation { get; set; }
        public virtual ICollection<CampaignBlackList> CampaignBlackList { get; set; }
        /// <summary>
        /// Has no attributes, so which foreign key fills this collection depends on mapping
        /// conventions or configuration, not on the annotations in this class.
        /// </summary>
        public virtual ICollection<Campaign> SourceCampaign { get; set; }
        public virtual ICollection<CampaignSaleCategory> CampaignSaleCategory { get; set; }
        public virtual ICollection<CampaignBenefitScaleReprice> CampaignBenefitScaleReprice { get; set; }
        public virtual Campaign DestinationCampaign { get; set; }
        
        /// <summary>
        /// Builds a display label: a campaign with Id 42 named "Summer" yields "42 - Summer", while
        /// Id 0 falls back to object.ToString, which returns the full type name
        /// Galritec.Model.Campaign.
        /// </summary>
        public override string ToString()
        {
            if (Id != 0)
                return String.Format("{0} - {1}", this.Id, this.Name);
            else
                return base.ToString();
        }
    }
}
