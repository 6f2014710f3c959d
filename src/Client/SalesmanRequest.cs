using System.ComponentModel.DataAnnotations;

namespace Galritec.Client
{
    /// <summary>
    /// A salesman of a store; sale items and goals point to it by SalesmanCode.
    /// </summary>
    [DomainName("Salesman")]
    public class SalesmanRequest
    {
        public string StoreCode { get; set; }

        public string SalesmanCode { get; set; }

        public string SalesmanName { get; set; }
    }
}
