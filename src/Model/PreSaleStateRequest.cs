/*
 * Request pairing a sale id with a SaleStateEnum value.
 */
namespace Galritec.Model
{
    public class PreSaleStateRequest
    {
        public int SaleId { get; set; }

        public SaleStateEnum SaleState { get; set; }
    }
}
