namespace Galritec.Callback.SalesmanApp
{
    public class CampaignInfo
    {
    }
}
