/*
 * Bundles grouping and grouping-item records for one request; the constructor creates both lists
 * empty, so callers can add to them without null checks.
 */
using System.Collections.Generic;

namespace Galritec.Client
{
	public class IntegradorCampaignGroupingRequest
	{
		public IntegradorCampaignGroupingRequest()
		{
			this.Grouping = new List<IntegradorCampaignGrouping>();
			this.GroupingItem = new List<IntegradorCampaignGroupingItem>();
		}
		public List<IntegradorCampaignGrouping> Grouping { get; set; }
		public List<IntegradorCampaignGroupingItem> GroupingItem { get; set; }
	}
}
