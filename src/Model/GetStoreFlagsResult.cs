/*
 * Result carrying per-store switches: mostly booleans, plus client and user-program version
 * values, a store id and a set of payment types.
 */
using System.Collections.Generic;

namespace Galritec.Model
{
    public class GetStoreFlagsResult : GalritecApiResult
    {
        /// <summary>
        /// The block flags are plain booleans with no link to the version fields in this type.
        /// </summary>
        public bool BlockClientVersion { get; set; }

        public bool BlockUserProgramsVersion { get; set; }

        public bool CampaignBeforePayment { get; set; }

        public bool CampaignButton { get; set; }

        public bool CampaignOnItem { get; set; }

        public bool CampaignOnReturnItem { get; set; }

        /// <summary>
        /// Nullable, so it has three states: true, false, or null when not given.
        /// </summary>
        public bool? CampaignPayment { get; set; }

        /// <summary>
        /// A HashSet, so each PaymentTypeEnum value appears at most once and a membership check
        /// needs no scan.
        /// </summary>
        public HashSet<PaymentTypeEnum> CampaignPaymentTypeList { get; set; }

        public bool ClientUpdated { get; set; }

        public bool Credit { get; set; }

        /// <summary>
        /// The version is kept as a string here, while CurrentUserProgramsVersion below is an
        /// integer, so the two compare differently.
        /// </summary>
        public string CurrentClientVersion { get; set; }

        public int CurrentUserProgramsVersion { get; set; }

        public bool CustomFlag1 { get; set; }

        public bool CustomFlag2 { get; set; }

        public bool DistributeCampaignDiscount { get; set; }

        public bool EcommerceConfirmAddress { get; set; }

        public bool EcommerceForceCustomer { get; set; }

        public bool EcommerceFreeShippingCustomer { get; set; }

        public bool EcommerceInvoiceSale { get; set; }

        public bool EcommerceShippingFirstItem { get; set; }

        public bool EcommerceShowStoreDelivery { get; set; }

        public bool EcommerceSplitDiscount { get; set; }

        public bool FindSellerByCepCustomer { get; set; }

        public bool InStorePickup { get; set; }

        public bool InStorePickupConfirm { get; set; }

        public bool InStorePickupCurrentOnly { get; set; }

        public bool Loyalty { get; set; }

        public bool RequestConfirmationEmail { get; set; }

        public bool RequestConfirmationPhoneNumber { get; set; }

        public int StoreId { get; set; }

        public bool UploadSalesman { get; set; }
    }
}
