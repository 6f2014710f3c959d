/*
 * Entity for one line of a sale, linked to its Sale through SaleId and numbered by ItemNumber. It
 * holds the product code and barcode, quantity, price, an optional discount and campaign discount,
 * value fields, and optional service, e-commerce and gift markers.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace Galritec.Model
{
    public class SaleItem
    {
        [Key()]
        [Column(TypeName = "integer")]
        public int Id { get; set; }

        public int SaleId { get; set; }
        /// <summary>
        /// Declared as short, so item numbers cannot exceed 32767.
        /// </summary>
        public short ItemNumber { get; set; }

        public string ProductCode { get; set; }
        public string SalesmanCode { get; set; }

        public decimal Quantity { get; set; }

        public decimal? Discount { get; set; }

        public decimal Price { get; set; }
        public bool Cancel { get; set; }

        public decimal ItemRepresentation { get; set; }

        public decimal ItemValue { get; set; }
        public decimal EffectiveValue { get; set; }

        public string ProductClassification { get; set; }

        public bool? ServiceItem { get; set; }
        public bool? EcommerceItem { get; set; }
        public decimal? ServiceQty { get; set; }
        
        public decimal? EcommerceQty { get; set; }
        public decimal? CampaignDiscount { get; set; }

        public string ProductBarcode { get; set; }
        public bool? Gift { get; set; }
        /// <summary>
        /// Bound to SaleId and paired with the Sale.SaleItem collection.
        /// </summary>
        [InversePropertyAttribute("SaleItem")]
        [ForeignKeyAttribute("SaleId")]
        public virtual Sale Sale { get; set; }
    }
}
