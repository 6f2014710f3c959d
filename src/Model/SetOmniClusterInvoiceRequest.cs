/*
 * Request naming a store and an order, with an OmniClusterInvoiceTypeEnum and the invoice number
 * and key strings.
 */
namespace Galritec.Model
{
    public class SetOmniClusterInvoiceRequest
    {
        public string StoreCode { get; set; }
        public string OrderNumber { get; set; }
        public OmniClusterInvoiceTypeEnum InvoiceType { get; set; }
        public string InvoiceNumber { get; set; }
        public string InvoiceKey { get; set; }
    }
}
