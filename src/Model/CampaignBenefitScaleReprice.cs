/*
 * Maps one scale-reprice row of a campaign, holding a code, a quantity, a unit price and a
 * discount percent, and is linked to its Campaign through CampaignId.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Galritec.Model
{
	public class CampaignBenefitScaleReprice
	{
		[Key]
		public int Id { get; set; }

		public int CampaignId { get; set; }

		public string Code { get; set; }

		public int Quantity { get; set; }

		public decimal UnitPrice { get; set; }

		public decimal DiscountPercent { get; set; }

		#region Relationships

		[ForeignKey("CampaignId")]
		[InverseProperty("CampaignBenefitScaleReprice")]
		public virtual Campaign Campaign { get; set; }

		#endregion
	}
}
