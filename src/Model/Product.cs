using System.ComponentModel.DataAnnotations;
namespace Galritec.Model
{
    /// <summary>
    /// Product row keyed by a local integer Id; Code is a plain string with no uniqueness
    /// constraint declared here. Category ids are optional, so any level may be absent.
    /// </summary>
    public class Product
    {
        public Product()
        {
        }

        [Key()]
        public int Id { get; set; }
        public string Code { get; set; }
        public int? Category1Id { get; set; }
        public int? Category2Id { get; set; }
        public int? Category3Id { get; set; }
        public int? Category4Id { get; set; }
        public int? Category5Id { get; set; }
        public string Description { get; set; }
        public string DesignerCode { get; set; }
        public int TenantId { get; set; }
    }
}
