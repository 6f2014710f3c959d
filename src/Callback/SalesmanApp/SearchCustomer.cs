/*
 * Request and result types for customer lookup, customer detail and saving, campaigns, customer
 * activities, loyalty balances and product SKUs. Some results create their list in the
 * constructor, so a fresh instance holds an empty list rather than null: SearchCustomerResult,
 * GetEligibleCampaignResult, GetCustomerActivityResultPaged and GetCustomerActivityTypeResult do
 * this. The other types leave their lists null until assigned. SaveCustomerRequest reuses the
 * address, phone, network and preference item types of GetCustomerResult, so those lists can be
 * moved between them without conversion.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Galritec.Model;

namespace Galritec.Callback.SalesmanApp
{
    public class EnumStoreCampaignResult : Model.GalritecApiResult
    {
        public List<CampaignInfo> Campaigns { get; set; }
    }

    public class SearchCustomerResult : Model.GalritecApiResult
    {
        /// <summary>
        /// Starts Customers as an empty list, so a search with no matches can be returned without
        /// touching the list. The public setter can still replace it with null.
        /// </summary>
        public SearchCustomerResult()
            : base()
        {
            this.Customers = new List<SearchCustomerInfo>();
        }

        public List<SearchCustomerInfo> Customers { get; set; }
    }

    /// <summary>
    /// None of these lists is created here, so any of them is null unless the code that fills the
    /// result assigns it. Readers must check before iterating.
    /// </summary>
    public class GetCustomerResult : Model.GalritecApiResult
    {
        public int Id { get; set; }
        public int CustomerInfoId { get; set; }

        public string Document { get; set; }
        public string CustomerName { get; set; }
        public string CustomerDocument2 { get; set; }
        public string LoyaltyNumber { get; set; }
        public DateTime? BirthDate { get; set; }
        public GenderEnum Gender { get; set; }
        public MaritalStateEnum MaritalState { get; set; }
        public string Job { get; set; }
        /// <summary>
        /// Non-nullable, so an unset value reads as DateTime.MinValue. ChangedDate and BirthDate
        /// are nullable and read as null instead.
        /// </summary>
        public DateTime CreationDate { get; set; }
        public DateTime? ChangedDate { get; set; }
        public string Photo { get; set; }
        public string PreferredStoreCode { get; set; }
        public string PreferredStoreName { get; set; }
        public string PreferredSalesmanCode { get; set; }
        public string PreferredSalesman { get; set; }
        public decimal CustomerATV { get; set; }
        public decimal CustomerUPT { get; set; }

        public LoyaltyInfo Loyalty { get; set; }

        public List<GetCustomerAddress> Addresses { get; set; }

        public List<GetCustomerPhone> Phones { get; set; }

        public List<GetCustomerNetwork> Networks { get; set; }

        public List<CampaignInfo> Campaigns { get; set; }

        public List<GetCustomerPreference> Preferences { get; set; }

        public List<GetCustomerSale> Sales { get; set; }

        public List<SalesmanProductRanking> ProductRanking { get; set; }
    }

    public class GetEligibleCampaignResult : Model.GalritecApiResult
    {
        /// <summary>
        /// Ensures EligibleCampaign is never null on a new instance, so adding items needs no prior
        /// check.
        /// </summary>
        public GetEligibleCampaignResult()
            : base()
        {
            EligibleCampaign = new List<EligibleCampaignResult>();
        }
        public List<EligibleCampaignResult> EligibleCampaign { get; set; }


    }

    /// <summary>
    /// Paging fields come from ApiPageRequest; Id selects whose activities to list.
    /// </summary>
    public class GetCustomerActivityRequest : Model.ApiPageRequest
    {
        public int Id { get; set; }
    }

    /// <summary>
    /// Extends ApiPageResult instead of GalritecApiResult, which sets it apart from the unpaged
    /// GetCustomerActivityResult below. Only this paged variant creates its Activities list up
    /// front.
    /// </summary>
    public class GetCustomerActivityResultPaged : Model.ApiPageResult
    {

        public GetCustomerActivityResultPaged()
            : base()
        {
            this.Activities = new List<CustomerActivityDetail>();
        }

        public int CustomerId { get; set; }

        public List<CustomerActivityDetail> Activities { get; set; }
    }

    /// <summary>
    /// Unpaged counterpart: Activities is not initialized and stays null until assigned.
    /// </summary>
    public class GetCustomerActivityResult : Model.GalritecApiResult
    {

        public int CustomerId { get; set; }

        public List<CustomerActivityDetail> Activities { get; set; }

    }

    public class GetProspectActivityResult : Model.GalritecApiResult
    {

        public int ActivityId { get; set; }

        public List<CustomerActivityDetail> Activities { get; set; }
    }

    /// <summary>
    /// One activity row, shared by the customer and prospect activity results. The type and
    /// response-type ids are nullable, so an activity can exist without either. CustomerId and
    /// ActivityId are plain ints and read 0 when unset.
    /// </summary>
    public class CustomerActivityDetail
    {
        public int Id { get; set; }

        public string Document { get; set; }

        public int? CustomerActivityTypeId { get; set; }

        public string CustomerActivityType { get; set; }

        public int? CustomerActivityResponseTypeId { get; set; }

        public string CustomerActivityResponseType { get; set; }

        public string Salesman { get; set; }

        public DateTime DateTime { get; set; }

        public string Description { get; set; }

        public string CustomerName { get; set; }

        public string PhoneNumber { get; set; }

        public int CustomerId { get; set; }

        public int ActivityId { get; set; }
    }

    public class GetCustomerActivityTypeResult : Model.GalritecApiResult
    {
        public GetCustomerActivityTypeResult()
            : base()
        {
            CustomerActivityType = new List<CustomerActivityTypeResult>();
        }
        public List<CustomerActivityTypeResult> CustomerActivityType { get; set; }
    }

    /// <summary>
    /// Each balance has a matching value field, and the reserved amounts are kept apart from the
    /// current ones. LoyaltyProgramId and NextExpirationDate are nullable and are null when absent.
    /// </summary>
    public class LoyaltyInfo
    {
        public int? LoyaltyProgramId { get; set; }

        public string LoyaltyProgramName { get; set; }

        public decimal CurrentBalance { get; set; }

        public decimal CurrentValue { get; set; }

        public decimal ReservedBalance { get; set; }

        public decimal ReservedValue { get; set; }

        public string LoyaltyCategory { get; set; }

        public bool AllowRedeem { get; set; }

        public decimal NextExpirationValue { get; set; }

        public DateTime? NextExpirationDate { get; set; }
    }

    public class GetCustomerNetwork
    {
        public int Id { get; set; }

        public NetworkTypeEnum NetworkType { get; set; }

        public string Address { get; set; }

        public bool OptIn { get; set; }
    }

    public class GetCustomerPreference
    {
        public int PreferenceId { get; set; }

        public string Value { get; set; }
    }

    public class GetCustomerSale
    {
        public int SaleId { get; set; }

        public DateTime DateTime { get; set; }

        public string StoreName { get; set; }

        public string SaleNumber { get; set; }

        public string SalesmanName { get; set; }

        public int Quantity { get; set; }

        public decimal Total { get; set; }

        public List<GetCustomerSaleItem> Items { get; set; }

        public List<GetCustomerSalePayment> Payments { get; set; }
    }

    /// <summary>
    /// Sequence is a byte, which limits the ordinal of a payment within one sale to 0 to 255.
    /// </summary>
    public class GetCustomerSalePayment
    {
        public byte Sequence { get; set; }

        public PaymentTypeEnum PaymentType { get; set; }

        public decimal Value { get; set; }
    }

    /// <summary>
    /// Adds nothing to GalritecApiResult; the empty constructor only chains to the base.
    /// </summary>
    public class SaveCustomerResult : Model.GalritecApiResult
    {
        public SaveCustomerResult()
            : base()
        {
        }
    }

    /// <summary>
    /// Carries the editable customer fields without extending GalritecApiResult. Unlike
    /// GetCustomerResult, it has no loyalty, campaign, sales or ranking data.
    /// </summary>
    public class SaveCustomerRequest
    {
        public int Id { get; set; }

        public string Document { get; set; }
        public string CustomerName { get; set; }
        public string CustomerDocument2 { get; set; }
        public string LoyaltyNumber { get; set; }
        public DateTime? BirthDate { get; set; }
        public GenderEnum Gender { get; set; }
        public MaritalStateEnum MaritalState { get; set; }
        public string Job { get; set; }
        public DateTime CreationDate { get; set; }
        public DateTime? ChangedDate { get; set; }
        public List<GetCustomerAddress> Addresses { get; set; }
        public List<GetCustomerPhone> Phones { get; set; }

        public List<GetCustomerNetwork> Networks { get; set; }

        public List<GetCustomerPreference> Preferences { get; set; }
    }

    public class ProductVariationInfo
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }

    /// <summary>
    /// Both variation ids are non-nullable ints, so a SKU without a second variation reads 0 there.
    /// Inventory figures are decimals and are kept separately for local and ecommerce stock.
    /// </summary>
    public class ProductSkuInfo
    {
        public int Id { get; set; }

        public string Barcode { get; set; }

        public int Variation1Id { get; set; }

        public int Variation2Id { get; set; }

        public decimal LocalInventory { get; set; }

        public decimal EcommerceInventory { get; set; }
    }
}
