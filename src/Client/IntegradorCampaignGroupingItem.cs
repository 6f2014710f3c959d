/*
 * Holds an item code and exclude flag, tagged "CampaignGroupingItem", with the same ExternalId key
 * that IntegradorCampaignGrouping carries.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Galritec.Client
{
	[DomainName("CampaignGroupingItem")]
	public class IntegradorCampaignGroupingItem
	{
		public Int32 ExternalId { get; set; }
		public string ItemCode { get; set; }
		public bool Exclude { get; set; }
	}
}
