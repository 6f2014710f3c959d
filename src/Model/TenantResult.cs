/*
 * Tenant row with an id, a name and an active flag; ParentTenantId is null when absent.
 */
namespace Galritec.Model
{
    public class TenantResult
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public bool Active { get; set; }

        public int? ParentTenantId { get; set; }
    }
}
