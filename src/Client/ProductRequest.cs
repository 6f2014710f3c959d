/*
 * Carries one product, tagged "Product": code, description, optional price and inventory, Ncm, and
 * codes for up to five categories. It also holds e-commerce title, description, meta tag,
 * availability and release date, plus source company, store group, designer and status values.
 * Category1Code to Category5Code are plain strings, matched to category records by their Code.
 * Nullable members may stay unset.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Galritec.Client
{
    [DomainName("Product")]
    public class ProductRequest
    {
        public string Code { get; set; }

        public string Description { get; set; }

        public decimal? Price { get; set; }

        public decimal? Inventory { get; set; }

        public string Ncm { get; set; }

        public string Category1Code { get; set; }

        public string Category2Code { get; set; }

        public string Category3Code { get; set; }

        public string Category4Code { get; set; }

        public string Category5Code { get; set; }

        public string EcommerceTitle { get; set; }

        public string EcommerceDescription { get; set; }

        public string EcommerceMetaTag { get; set; }

        public bool? EcommerceAvailable { get; set; }

        public int? SourceCompanyId { get; set; }

        public string SourceStoreGroupId { get; set; }

        public string DesignerCode { get; set; }

        public byte? SourceStatusType { get; set; }

        public string SourceStatus { get; set; }

        public DateTime? EcommerceReleaseDate { get; set; }
    }
}
