using System.Collections.Generic;
using System.Web;
using System.Web.Http;
using Galritec.Model;

namespace Galritec.Client
{
    /// <summary>
    /// Métodos de acesso ao App Mobile.
    /// </summary>
    public class MobileAppController : BaseApiController
    {
        /// <summary>
        /// Enumera as campanhas disponíveis para um documento do cliente final.
        /// </summary>
        [HttpGet]
        public List<GalritecDocumentEligibleCampaign> CustomerEligibleCampaign(string document)
        {
            // Offline here yields an empty list, not an error, so callers cannot tell offline
            // apart from no eligible campaigns.
            if (Program.Offline)
            {
                return new List<GalritecDocumentEligibleCampaign>();
            }
            return Program.ServiceClient.CustomerEligibleCampaign(document);
        }

        /// <summary>
        /// Consulta as campanhas disponíveis do cliente final.
        /// </summary>
        [HttpGet]
        public AvailableCampaignResult AvailableCampaignToCustomer([FromUri] string document)
        {
            // Unlike the other actions, the offline error is built with AddError and a fixed
            // message rather than GetErrorResult.
            if (Program.Offline)
            {
                var error = new AvailableCampaignResult();
                error.AddError("client offline");
                return error;
            }
            return Program.ServiceClient.AvailableCampaignToCustomer(document);
        }
    }
}
