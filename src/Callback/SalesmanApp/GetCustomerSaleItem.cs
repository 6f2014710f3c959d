namespace Galritec.Callback.SalesmanApp
{
    public class GetCustomerSaleItem
    {
        /// <summary>
        /// Order of this item within the sale.
        /// </summary>
        public byte Sequence { get; set; }

        public string ProductCode { get; set; }

        public string ProductDescription { get; set; }

        public decimal Quantity { get; set; }

        public decimal Value { get; set; }
    }
}
