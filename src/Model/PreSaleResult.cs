namespace Galritec.Model
{
    public class PreSaleResult : GalritecApiResult
    {
        public ConsultaClienteResult ConsultaCliente { get; set; }

        public string CustomerDocument { get; set; }

        public int CustomerId { get; set; }

        public string StoreCode { get; set; }
    }
}
