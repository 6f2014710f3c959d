namespace Galritec.Callback.SalesmanApp
{
    public class EditOperationRequest
    {
        public int OperationId { get; set; }

        public EditOperationTypeEnum EditOperationType { get; set; }

        /// <summary>
        /// The item to modify or remove (GetCustomerSaleItem.Sequence).
        /// </summary>
        public byte Sequence { get; set; }

        /// <summary>
        /// The product to add.
        /// </summary>
        public string ProductCode { get; set; }

        public decimal Quantity { get; set; }
    }
}
