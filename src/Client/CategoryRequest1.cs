/*
 * Holds one category record, tagged "Category1", as a code and description.
 */
using System.ComponentModel.DataAnnotations;

namespace Galritec.Client
{
    [DomainName("Category1")]
    public class CategoryRequest1
    {
        public string Code { get; set; }

        public string Description { get; set; }
    }
}
