namespace Galritec.Callback.SalesmanApp
{
    /// <summary>
    /// One customer of the salesman and one campaign the customer is eligible for.
    /// </summary>
    public class EligibleCampaignResult
    {
        public int CampaignId { get; set; }

        public string CampaignName { get; set; }

        public int CustomerId { get; set; }

        public string CustomerName { get; set; }
    }
}
