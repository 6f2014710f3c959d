using System.ComponentModel.DataAnnotations;

namespace Galritec.Model
{
	/// <summary>
	/// First-level product category, scoped by tenant and cleared on reconfiguration.
	/// </summary>
	public class Category1
	{
		public Category1() { }

		[Key]
		public int Id { get; set; }

		public string Code { get; set; }

		public string Description { get; set; }

		/// <summary>
		/// Identificador do tenant.
		/// </summary>
		public int TenantId { get; set; }
	}
}
