/*
 * Result with five fixed string slots for category names, numbered one to five; adding a sixth
 * needs a new property.
 */
namespace Galritec.Model
{
    public class GetTenantCategoryNameResult : GalritecApiResult
    {
        public string Category1Name { get; set; }

        public string Category2Name { get; set; }

        public string Category3Name { get; set; }

        public string Category4Name { get; set; }

        public string Category5Name { get; set; }
    }
}
