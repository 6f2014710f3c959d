namespace Galritec.Callback.SalesmanApp
{
    public class EligibleCampaignResult
    {
    }
}
