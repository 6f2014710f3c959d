namespace Galritec.Callback.SalesmanApp
{
    public class StartOperationRequest
    {
        public int? CustomerId { get; set; }

        /// <summary>
        /// The store whose stock the operation moves; when empty the user's store is used.
        /// </summary>
        public string StoreCode { get; set; }
    }
}
