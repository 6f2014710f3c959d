/*
 * Result describing one product: integer id, code, description and decimal price, plus
 * ProductVariationInfo and ProductSkuInfo lists, both null until set.
 */
using System.Collections.Generic;
using Galritec.Callback.SalesmanApp;

namespace Galritec.Model
{
    public class GetProductResult : GalritecApiResult
    {
        public int Id { get; set; }

        public string Code { get; set; }

        public string Description { get; set; }

        public decimal Price { get; set; }

        public List<ProductVariationInfo> Variations { get; set; }

        public List<ProductSkuInfo> Skus { get; set; }
    }
}
