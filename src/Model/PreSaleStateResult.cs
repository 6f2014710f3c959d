/*
 * Result returning a single SaleStateEnum value besides the base result fields.
 */
namespace Galritec.Model
{
    public class PreSaleStateResult : GalritecApiResult
    {
        public SaleStateEnum SaleState { get; set; }
    }
}
