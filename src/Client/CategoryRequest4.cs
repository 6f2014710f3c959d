/*
 * Holds one category record, tagged "Category4", as a code and description.
 */
using System.ComponentModel.DataAnnotations;

namespace Galritec.Client
{
    [DomainName("Category4")]
    public class CategoryRequest4
    {
        public string Code { get; set; }

        public string Description { get; set; }
    }
}
