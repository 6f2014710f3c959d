namespace Galritec.Model
{
    /// <summary>
    /// Changes a sale already registered in the cloud, found by store and NSU: its sale number and its customer.
    /// </summary>
    public class ModifySaleRequest
    {
        public string StoreCode { get; set; }

        public string TransactionNumber { get; set; }

        public string SaleNumber { get; set; }

        public string CustomerDocument { get; set; }
    }
}
