using System.ComponentModel.DataAnnotations;

namespace Galritec.Client
{
    /// <summary>
    /// A store of the tenant, with the columns of the Store table; sales find it by StoreCode or by
    /// Document (their StoreDocument).
    /// </summary>
    [DomainName("Store")]
    public class StoreRequest
    {
        public string StoreCode { get; set; }

        public string Document { get; set; }

        public string StoreName { get; set; }

        public string ZipCode { get; set; }

        public string Address { get; set; }

        public string Number { get; set; }

        public string AdditionalInfo { get; set; }

        public string Address2 { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string Country { get; set; }

        /// <summary>
        /// Non-nullable, so an unset flag goes as false.
        /// </summary>
        public bool Active { get; set; }

        /// <summary>
        /// Hours from UTC of the store's local time; null uses the time of Brasília.
        /// </summary>
        public int? UtcOffset { get; set; }
    }
}
