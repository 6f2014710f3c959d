/*
 * Holds one category record, tagged "Category2", as a code and description.
 */
using System.ComponentModel.DataAnnotations;

namespace Galritec.Client
{
    [DomainName("Category2")]
    public class CategoryRequest2
    {
        public string Code { get; set; }

        public string Description { get; set; }
    }
}
