/*
 * Describes one campaign grouping, tagged "CampaignGrouping", with a description, a byte group
 * type, an overwrite flag and an integer ExternalId.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Galritec.Client
{
	[DomainName("CampaignGrouping")]
	public class IntegradorCampaignGrouping
	{
		public string Description { get; set; }
		public byte GroupType { get; set; }
		public bool OverwriteItem { get; set; }
		public Int32 ExternalId { get; set; }
	}
}
