/*
 * Holds one category record, tagged "Category3", as a code and description.
 */
using System.ComponentModel.DataAnnotations;

namespace Galritec.Client
{
    [DomainName("Category3")]
    public class CategoryRequest3
    {
        public string Code { get; set; }

        public string Description { get; set; }
    }
}
