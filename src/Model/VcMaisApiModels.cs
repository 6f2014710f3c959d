/*
 * Payment request and result shapes: the PascalCase result types extend GalritecApiResult, and the
 * lower-case classes build an order response made of an order, a receipt, a status and untyped
 * errors.
 */
using System;
using System.Collections.Generic;

namespace Galritec.Model
{
    /// <summary>
    /// Also carries every member GalritecApiResult defines, besides the payment fields.
    /// </summary>
    public class VcMaisStartPaymentRequest : GalritecApiResult
    {
        public string Document { get; set; }
        public string StoreCode { get; set; }
        public decimal PaymentValue { get; set; }
        /// <summary>
        /// Items is an IEnumerable, so it may be a lazy sequence, and it is null unless set.
        /// </summary>
        public IEnumerable<VcMaisStartPaymentItem> Items { get; set; }
    }

    public class VcMaisStartPaymentItem
    {
        public string ProductCode { get; set; }
        public string ProductBarcode { get; set; }
        public string SkuName { get; set; }
        public decimal Quantity { get; set; }
        public decimal Price { get; set; }
    }

    public class VcMaisStartPaymentResult : GalritecApiResult
    {
        public string PaymentId { get; set; }
    }

    public class VcMaisPaymentStatusResult : GalritecApiResult
    {
        public bool Pending { get; set; }
        public bool Finished { get; set; }
        public bool Canceled { get; set; }
        public string Reason { get; set; }
        public string CardBin { get; set; }
        /// <summary>
        /// Installments and DateTime are not nullable, so unset values read as zero and
        /// DateTime.MinValue.
        /// </summary>
        public int Installments { get; set; }
        public DateTime DateTime { get; set; }
        public string Receipt { get; set; }
    }

    /// <summary>
    /// Adds no members and carries only what GalritecApiResult defines.
    /// </summary>
    public class VcMaisConfirmPaymentResult : GalritecApiResult
    {
    }

    public class VcMaisOrder
    {
        public string uuid { get; set; }
        public string status { get; set; }
        public string reason { get; set; }
    }

    public class VcMaisReceipt
    {
        public string bin { get; set; }
        /// <summary>
        /// date is held as a string, unlike the DateTime on VcMaisPaymentStatusResult.
        /// </summary>
        public string date { get; set; }
        public int installments { get; set; }
        public string interestType { get; set; }
    }

    public class VcMaisGetOrderResult
    {
        public VcMaisOrder order { get; set; }
        public VcMaisReceipt receipt { get; set; }
        public string status { get; set; }
        /// <summary>
        /// errors is typed object, so its shape is left open.
        /// </summary>
        public object errors { get; set; }
    }
}
