namespace Galritec.Model
{
    public class AvailableCampaignResult : GalritecApiResult
    {
    }
}
