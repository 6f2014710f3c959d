/*
 * Carries one product barcode record tagged "Barcode": product and barcode codes, two variation
 * values, optional e-commerce size and weight, prices, a byte order and an inactive flag. Every
 * number and flag is nullable, so it can be left unset.
 */
using System.ComponentModel.DataAnnotations;

namespace Galritec.Client
{
    [DomainName("Barcode")]
    public class BarcodeRequest
    {
        public string ProductCode { get; set; }

        public string ProductBarcode { get; set; }

        public string Variation1 { get; set; }

        public string Variation2 { get; set; }

        public decimal? EcommerceWidth { get; set; }

        public decimal? EcommerceHeight { get; set; }

        public decimal? EcommerceLength { get; set; }

        public decimal? EcommerceWeight { get; set; }

        public int? ProductId { get; set; }

        public decimal? OriginalPrice { get; set; }

        public decimal? CurrentPrice { get; set; }

        public byte? BarcodeOrder { get; set; }

        public bool? Inactive { get; set; }
    }
}
