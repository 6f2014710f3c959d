/*
 * Maps a tenant-scoped category row with an Id key, a code and a description, and has no
 * relationships to other entities.
 */
using System.ComponentModel.DataAnnotations;

namespace Galritec.Model
{
	public class Category3
	{
		public Category3() { }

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
