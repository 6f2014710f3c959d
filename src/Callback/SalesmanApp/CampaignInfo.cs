/*
 * Describes a campaign by id, name and description, with start and end dates that may be null.
 */
using System;

namespace Galritec.Callback.SalesmanApp
{
    public class CampaignInfo
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }
    }
}
