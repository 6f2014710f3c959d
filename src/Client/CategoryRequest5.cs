/*
 * Holds one category record, tagged "Category5", as a code and description.
 */
using System.ComponentModel.DataAnnotations;

namespace Galritec.Client
{
    [DomainName("Category5")]
    public class CategoryRequest5
    {
        public string Code { get; set; }

        public string Description { get; set; }
    }
}
