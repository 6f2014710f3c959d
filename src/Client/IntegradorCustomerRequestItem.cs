namespace Galritec.Client
{
    [DomainName("Customer")]
    public class IntegradorCustomerRequestItem
    {
        public string CustomerName { get; set; }
    }
}
