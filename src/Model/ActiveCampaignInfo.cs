/*
 * Flat description of one active campaign, as listed by GetActiveCampaignsResult, with display
 * text, a photo and redirect link, eligibility flags and an optional validity window.
 */
using System;

namespace Galritec.Model
{
    public class ActiveCampaignInfo
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string CommercialDescription { get; set; }
        public string CampaignPhoto { get; set; }
        public string RedirectUrl { get; set; }
        public bool Optional { get; set; }
        public bool LoyalCustomerOnly { get; set; }
        public bool ValidCustomerOnly { get; set; }
        public bool InsertProductsCart { get; set; }
        public bool AllowSingleUseCouponIxmetotion { get; set; }
        /// <summary>
        /// Both dates are nullable, so either side of the window may be absent; CreationDate is not
        /// nullable.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }

        public DateTime CreationDate { get; set; }
    }

}
