/*
 * Holds one value, tagged "CustomerFields", named by document, product and field; all four members
 * are strings.
 */
using System.ComponentModel.DataAnnotations;

namespace Galritec.Client
{
    [DomainName("CustomerFields")]
    public class CustomerFieldsRequestItem
    {
        public string Document { get; set; }
        public string Product { get; set; }
        public string Field { get; set; }
        public string Value { get; set; }
    }
}
