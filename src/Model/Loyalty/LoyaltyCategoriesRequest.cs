/*
 * Asks for loyalty categories by store code and a TargetEnum value.
 */
using Galritec.Model.Loyalty;

namespace Galritec.Model.Loyalty
{
    public class LoyaltyCategoriesRequest
    {
        public string StoreCode { get; set; }
        public TargetEnum Target { get; set; }
    }
}
