/*
 * Holds one set of per-store configuration switches, keyed by its own Id and linked to a store
 * through StoreId. Most fields are plain booleans; there are also two version fields and a
 * payment-type list.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Galritec.Model
{
    public class StoreFlags
    {
        [Key]
        [Column(TypeName = "integer")]
        public int Id { get; set; }

        public int StoreId { get; set; }

        public bool CustomFlag1 { get; set; }

        public bool CustomFlag2 { get; set; }

        public bool Loyalty { get; set; }

        public bool Credit { get; set; }

        public bool CampaignOnItem { get; set; }

        public bool CampaignBeforePayment { get; set; }

        public bool CampaignButton { get; set; }

        public bool UploadSalesman { get; set; }

        public bool EcommerceSplitDiscount { get; set; }

        public bool InStorePickup { get; set; }

        public bool InStorePickupCurrentOnly { get; set; }

        public bool InStorePickupConfirm { get; set; }

        public bool DistributeCampaignDiscount { get; set; }

        public bool CampaignOnReturnItem { get; set; }

        public bool BlockClientVersion { get; set; }

        public bool BlockUserProgramsVersion { get; set; }

        /// <summary>
        /// The client version is kept as a string while the user-programs version is an int, so the
        /// two cannot be compared in the same way.
        /// </summary>
        public string CurrentClientVersion { get; set; }

        public int CurrentUserProgramsVersion { get; set; }

        public bool EcommerceConfirmAddress { get; set; }

        public bool EcommerceForceCustomer { get; set; }

        public bool EcommerceShippingFirstItem { get; set; }

        public bool EcommerceFreeShippingCustomer { get; set; }

        public bool EcommerceInvoiceSale { get; set; }

        public bool EcommerceShowStoreDelivery { get; set; }

		public bool ClientUpdated { get; set; }

		public bool FindSellerByCepCustomer { get; set; }

		public bool RequestConfirmationPhoneNumber { get; set; }

		public bool RequestConfirmationEmail { get; set; }

		/// <summary>
		/// Nullable, so it has three states: true, false, or null when no value was set.
		/// </summary>
		public bool? CampaignPayment { get; set; }

		/// <summary>
		/// The class does not initialize this list, so it is null until assigned. Because it is a
		/// HashSet, it holds each payment type at most once.
		/// </summary>
		public HashSet<PaymentTypeEnum> CampaignPaymentTypeList { get; set; }
	}
}
