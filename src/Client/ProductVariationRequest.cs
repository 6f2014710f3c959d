/*
 * Holds one variation of a product, tagged "ProductVariation", with numeric id, code, description
 * and an Order byte limited to 0–255.
 */
using System.ComponentModel.DataAnnotations;

namespace Galritec.Client
{
    [DomainName("ProductVariation")]
    public class ProductVariationRequest
    {
        public string ProductCode { get; set; }

        public int VariationId { get; set; }

        public string Code { get; set; }

        public string Description { get; set; }

        public byte Order { get; set; }
    }
}
