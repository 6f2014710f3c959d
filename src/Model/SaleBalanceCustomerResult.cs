/*
 * Result giving a document, a customer name, and two decimal balances for points and value.
 */
namespace Galritec.Model
{
    public class SaleBalanceCustomerResult : GalritecApiResult
    {
        public string Document { get; set; }

        public string CustomerName { get; set; }

        public decimal BalancePoints { get; set; }

        public decimal BalanceValue { get; set; }
    }
}
