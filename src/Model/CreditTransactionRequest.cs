/*
 * Opens a credit transaction of a value for a customer at a store.
 */
namespace Galritec.Model
{
    public class CreditTransactionRequest
    {
        public string CustomerDocument { get; set; }

        public string StoreCode { get; set; }

        public decimal Value { get; set; }
    }
}
