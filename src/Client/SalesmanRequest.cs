namespace Galritec.Client
{
    [DomainName("Salesman")]
    public class SalesmanRequest
    {
        public string StoreCode { get; set; }
    }
}
