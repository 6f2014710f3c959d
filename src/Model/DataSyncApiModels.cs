/*
 * Request and result shapes for uploading sales and loyalty program transactions. A request pairs
 * a ClientId with one SubmitSale or SubmitProgramTransaction. A transaction can embed a sale, a
 * return, campaign activations and benefit discounts, and a sale embeds its payments and items.
 * Results pair an Id with a nullable server id, a field the submitted records also carry.
 */
using System;
using System.Collections.Generic;

namespace Galritec.Model
{
    public class ProgramTransactionRequest
    {
        public string ClientId { get; set; }
        public SubmitProgramTransaction Transaction { get; set; }
    }

    public class ProgramTransactionResult
    {
        public int Id { get; set; }
        /// <summary>
        /// Nullable, so a result can report an Id with no server transaction id.
        /// </summary>
        public int? ServerTransactionId { get; set; }
    }

    public class SubmitSaleRequest
    {
        public string ClientId { get; set; }
        public SubmitSale Sale { get; set; }
    }

    public class SubmitSaleResult
    {
        public int Id { get; set; }
        public int? ServerSaleId { get; set; }
    }

    /// <summary>
    /// Flat transaction record with credited, debited and redeemed points, status flags and dates,
    /// plus nested documents; TransactionType takes a TransactionTypeEnum value.
    /// </summary>
    public class SubmitProgramTransaction
    {
        public int Id { get; set; }
        public int TenantId { get; set; }
        public int LoyaltyProgramId { get; set; }
        public string StoreCode { get; set; }
        /// <summary>
        /// SaleId is nullable, so a transaction may carry no sale id.
        /// </summary>
        public int? SaleId { get; set; }
        public string SalesmanCode { get; set; }
        public DateTime DateTime { get; set; }
        public decimal CreditPoints { get; set; }
        public decimal DebitPoints { get; set; }
        public string TransactionNumber { get; set; }
        public TransactionTypeEnum TransactionType { get; set; }
        public bool Expired { get; set; }
        /// <summary>
        /// ExpirationDate and ValidDate are not nullable, so an unset value reads as
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime ExpirationDate { get; set; }
        public DateTime ValidDate { get; set; }
        public decimal RedeemedPoints { get; set; }
        public bool Confirmed { get; set; }
        public bool Pending { get; set; }
        public bool Cancel { get; set; }
        public string CustomerDocument { get; set; }
        public string OfflineToken { get; set; }
        public bool Uploaded { get; set; }
        public int? ServerTransactionId { get; set; }

        public SubmitSale Sale { get; set; }
        /// <summary>
        /// Return reuses the SubmitSale shape, so a return is described with the same fields as a
        /// sale.
        /// </summary>
        public SubmitSale Return { get; set; }
        /// <summary>
        /// These lists start as null because no constructor creates them, so readers must handle a
        /// missing list.
        /// </summary>
        public List<SubmitCampaignActivation> CampaignActivation { get; set; }
        public List<SubmitCampaignBenefitDiscount> CampaignBenefitDiscount { get; set; }
    }

    /// <summary>
    /// Extends GalritecApiResult with a CloudBlockBlob object from the Azure Storage client library
    /// rather than plain data.
    /// </summary>
    public class NotifyStartingUploadFileResult : GalritecApiResult
    {
        public Microsoft.WindowsAzure.Storage.Blob.CloudBlockBlob Blob { get; set; }
    }

    /// <summary>
    /// Class Sale.
    /// </summary>
    public class SubmitSale
    {
        public int Id { get; set; }
        public int TenantId { get; set; }
        public SaleTypeEnum SaleType { get; set; }
        public string StoreCode { get; set; }
        /// <summary>
        /// SaleDate is nullable but DateTime is not, so a sale can lack a sale date while an unset
        /// DateTime reads as DateTime.MinValue.
        /// </summary>
        public DateTime? SaleDate { get; set; }
        public string CustomerDocument { get; set; }
        public string SaleNumber { get; set; }
        public decimal TotalQuantity { get; set; }
        public decimal Subtotal { get; set; }
        public bool Cancel { get; set; }
        public bool Pending { get; set; }
        public bool Confirmed { get; set; }
        public DateTime DateTime { get; set; }
        public decimal Discount { get; set; }
        public decimal Increase { get; set; }
        public decimal Total { get; set; }
        public decimal LoyaltyTotal { get; set; }
        /// <summary>
        /// CampaignDiscount is nullable, unlike Discount, so a missing campaign discount can be
        /// told apart from a zero one.
        /// </summary>
        public decimal? CampaignDiscount { get; set; }
        public string TransactionNumber { get; set; }
        public string CategoryCode { get; set; }
        public string TerminalCode { get; set; }
        public int? ServerSaleId { get; set; }
        /// <summary>
        /// The payment and item lists default to null, since no constructor fills them.
        /// </summary>
        public List<SubmitSalePayment> SalePayment { get; set; }
        public List<SubmitSaleItem> SaleItem { get; set; }
        /// <summary>
        /// Internal setter: code outside this assembly can read SerieNumber but cannot assign it.
        /// </summary>
        public string SerieNumber { get; internal set; }
    }

    /// <summary>
    /// Class SaleItem.
    /// </summary>
    public class SubmitSaleItem
    {
        public int Id { get; set; }
        public int SaleId { get; set; }
        /// <summary>
        /// ItemNumber is a short, so an item number above 32767 does not fit; PaymentNumber has the
        /// same limit.
        /// </summary>
        public short ItemNumber { get; set; }
        public string ProductCode { get; set; }
        public string SalesmanCode { get; set; }
        public decimal Quantity { get; set; }
        public decimal Price { get; set; }
        /// <summary>
        /// Discount and CampaignDiscount are nullable, so an item with no discount can be told
        /// apart from one with a zero discount.
        /// </summary>
        public decimal? Discount { get; set; }
        public bool Cancel { get; set; }
        public decimal ItemRepresentation { get; set; }
        public decimal ItemValue { get; set; }
        public decimal EffectiveValue { get; set; }
        public string ProductClassification { get; set; }
        /// <summary>
        /// The service and e-commerce flags and quantities are nullable, so each may be absent on
        /// an item.
        /// </summary>
        public bool? ServiceItem { get; set; }
        public bool? EcommerceItem { get; set; }
        public decimal? ServiceQty { get; set; }
        public decimal? EcommerceQty { get; set; }
        public decimal? CampaignDiscount { get; set; }
        public string ProductBarcode { get; set; }
    }

    /// <summary>
    /// Class SalePayment.
    /// </summary>
    public class SubmitSalePayment
    {
        public int Id { get; set; }
        public int SaleId { get; set; }
        public short PaymentNumber { get; set; }
        public PaymentTypeEnum PaymentType { get; set; }
        public DateTime Date { get; set; }
        public decimal Value { get; set; }
        public string SourcePaymentCode { get; set; }
    }

    /// <summary>
    /// Class CampaignActivation.
    /// </summary>
    public class SubmitCampaignActivation
    {
        public int Id { get; set; }
        public int CampaignId { get; set; }
        public int TransactionId { get; set; }
        public string CustomerDocument { get; set; }
        public string StoreCode { get; set; }
        /// <summary>
        /// The totals and product quantity are nullable, so an activation may record none of them;
        /// ActivationQty is always present.
        /// </summary>
        public decimal? LoyaltyTotal { get; set; }
        public decimal? DiscountTotal { get; set; }
        public decimal? ProductQty { get; set; }
        public string TransactionNumber { get; set; }
        public int ActivationQty { get; set; }
        public string Promocode { get; set; }
    }

    /// <summary>
    /// Class CampaignBenefitDiscount.
    /// </summary>
    public class SubmitCampaignBenefitDiscount
    {
        public int Id { get; set; }
        public int CampaignId { get; set; }
        public decimal DiscountValue { get; set; }
        /// <summary>
        /// Value, percent and quantity are not nullable, so an unset one reads as zero.
        /// </summary>
        public decimal DiscountPercent { get; set; }
        public decimal DiscountQuantity { get; set; }
        public bool DiscountOnProduct { get; set; }
        public decimal FinalValue { get; set; }
        public string CustomerDocument { get; set; }
        public string StoreCode { get; set; }
        public DateTime? EndDate { get; set; }
        /// <summary>
        /// The source and used sides each pair a transaction number with a nullable pending flag.
        /// </summary>
        public string SourceTransactionNumber { get; set; }
        public bool? SourcePending { get; set; }
        public string UsedTransactionNumber { get; set; }
        public bool? UsedPending { get; set; }
    }
}
