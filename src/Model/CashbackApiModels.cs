/*
 * Data carriers for scale repricing campaigns: a shopping cart line, a per-item result, and a
 * summary of an activated campaign's discount per product.
 */
namespace Galritec.Model
{
    public class ActivatedScaleRepriceCampaign
    {
        public int CampaingId { get; set; }
        public int? ProductId { get; set; }

        public string ProductCode { get; set; }

        public string ReferenceCode { get; set; }

        public string ProductSku { get; set; }

        public string ProductNcm { get; set; }

        public decimal TotalDiscount { get; set; }
    }


    public class CampaignBenefitScaleRepriceResult
    {
        public CampaignBenefitScaleRepriceResult() { }

        public int Quantity { get; set; }

        public decimal UnitPrice { get; set; }
        public int FoundItemIndex { get; set; }

        /// <summary>
        /// Internal setters: only code in this assembly can set the discount fields, while other
        /// callers can only read them.
        /// </summary>
        public decimal DiscountPercent { get; internal set; }
        public string DiscountType { get; internal set; }
    }

    public class CampaignBenefitScaleRepriceShoppingCart
    {
        public int Idx { get; set; }
        public int Quantity { get; set; }
        public string ProductSku { get; set; }
        public decimal Price { get; set; }
        public string ReferenceCode { get; set; }
    }
}
