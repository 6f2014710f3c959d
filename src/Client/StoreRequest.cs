namespace Galritec.Client
{
    [DomainName("Store")]
    public class StoreRequest
    {
        public string StoreCode { get; set; }
    }
}
