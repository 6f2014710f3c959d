/*
 * Reply to adding an item, with the item and a pre-sale result.
 */
namespace Galritec.Model
{
    public class AddItemResult : GalritecApiResult
    {
        public SaleItem Item { get; set; }

        public PreSaleResult PreSale { get; set; }
    }
}
