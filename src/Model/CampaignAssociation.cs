/*
 * Maps a named, tenant-scoped group of campaigns. One CampaignAssociation row owns many
 * CampaignAssociationItem rows, and each item points to one CampaignId.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Galritec.Model
{
	public class CampaignAssociationItem
	{
		[Key]
		[Column(TypeName = "integer")]
		public int Id { get; set; }

		public int CampaignAssociationId { get; set; }
		
		public int CampaignId { get; set; }

		#region Relationships

		/// <summary>
		/// Binds this navigation to CampaignAssociationId and pairs it with the owner's
		/// CampaignAssociationItem collection, so both sides describe one relationship.
		/// </summary>
		[ForeignKey("CampaignAssociationId")]
		[InverseProperty("CampaignAssociationItem")]
		public virtual CampaignAssociation CampaignAssociation { get; set; }

		#endregion

	}

	public class CampaignAssociation
	{
		public CampaignAssociation()
		{
			// Starting with an empty set means items can be added to a new instance without a null
			// check.
			CampaignAssociationItem = new HashSet<CampaignAssociationItem>();
		}

		[Key]
		[Column(TypeName = "integer")]
		public int Id { get; set; }

		public string Name { get; set; }

		public BenefitBehaviorEnum? BenefitBehavior { get; set; }
		

		#region Relationships

		public virtual ICollection<CampaignAssociationItem> CampaignAssociationItem { get; set; }

		#endregion


		public int TenantId { get; set; }
	}
}
