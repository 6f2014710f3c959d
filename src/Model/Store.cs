using System.ComponentModel.DataAnnotations;

namespace Galritec.Model
{
    /// <summary>
    /// Store of the tenant, filled by the master-data download.
    /// </summary>
    public class Store
    {
        [Key]
        public int Id { get; set; }

        public string Document { get; set; }

        public string StoreCode { get; set; }

        public string StoreName { get; set; }

        public string ZipCode { get; set; }

        public string Address { get; set; }

        public string Number { get; set; }

        public string AdditionalInfo { get; set; }

        public string Address2 { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string Country { get; set; }

        public bool Active { get; set; }

        public int? GroupId { get; set; }

        /// <summary>
        /// Hours from UTC of the store's local time; null uses the time of Brasília.
        /// </summary>
        public int? UtcOffset { get; set; }

        public int TenantId { get; set; }
    }
}
