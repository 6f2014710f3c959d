/*
 * Holds one sale category, tagged "SaleCategory", as a code and description.
 */
using System.ComponentModel.DataAnnotations;

namespace Galritec.Client
{
    [DomainName("SaleCategory")]
    public class SaleCategoryRequest
    {
        public string Code { get; set; }

        public string Description { get; set; }
    }
}
