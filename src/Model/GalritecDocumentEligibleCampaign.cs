namespace Galritec.Model
{
    public class GalritecDocumentEligibleCampaign
    {
    }
}
