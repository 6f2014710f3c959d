/*
 * Links a campaign to a sale category, storing both the category's id and its code, with
 * CampaignId as the foreign key to Campaign.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Galritec.Model
{
	public class CampaignSaleCategory
	{
		[Key]
		public int Id { get; set; }

		public int CampaignId { get; set; }

		public int SaleCategoryId { get; set; }

		public string SaleCategoryCode { get; set; }

		#region Relationships

		[ForeignKey("CampaignId")]
		[InverseProperty("CampaignSaleCategory")]
		public virtual Campaign Campaign { get; set; }

		#endregion
	}
}
