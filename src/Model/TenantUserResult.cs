/*
 * Carries a tenant user's account data as a result type derived from GalritecApiResult and
 * serialized with Newtonsoft.Json. Every public property is backed by a private field. The getter
 * returns the field, and the setter passes the field by reference, together with the new value, to
 * the inherited SetProperty. The constructor gives TenantUserHistory an empty collection, and
 * Tenant is the only property excluded from JSON.
 */
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;

namespace Galritec.Model
{
	public class TenantUserResult : GalritecApiResult
	{
		/// <summary>
		/// These backing fields are written only through SetProperty in the setters below;
		/// assigning them directly would bypass whatever that method does.
		/// </summary>
		private int _Id;
		private int _TenantId;
		private string _Email;
		private bool _EmailConfirmed;
		private string _PasswordHash;
		private string _SecurityStamp;
		private string _PhoneNumber;
		private bool _PhoneNumberConfirmed;
		private bool _TwoFactorEnabled;
		private DateTime? _LockoutEndDateUtc;
		private bool _LockoutEnabled;
		private int _AccessFailedCount;
		private string _UserName;
		private bool? _Active;
		private DateTime? _LastLogin;
		private string _Discriminator;
		private byte _UserType;
		private string _UserPhoto;
		private string _FullName;
		private int? _CustomerId;
		private int? _PartnerId;
		private DateTime? _LastTokenIssued;
		private int? _ProviderId;
		private int? _ProfileId;
		private int? _StoreId;
		private int? _EmployeeId;
		private int? _ErrorLoginQty;
		private int? _TenantUserJobTypeId;
		private DateTime? _ResetPasswordEmailDateLimit;
		private TenantResult _Tenant;
		private ObservableCollection<TenantUserHistoryResult> _TenantUserHistory;

		/// <summary>
		/// Assigns through the property rather than the field, so SetProperty also runs for the
		/// initial empty collection and a new instance starts with a non-null history.
		/// </summary>
		public TenantUserResult()
		{
			TenantUserHistory = new ObservableCollection<TenantUserHistoryResult>();
		}

		public int Id
		{
			set { SetProperty(ref _Id, value); }
			get { return _Id; }
		}

		public int TenantId
		{
			set { SetProperty(ref _TenantId, value); }
			get { return _TenantId; }
		}

		public string Email
		{
			set { SetProperty(ref _Email, value); }
			get { return _Email; }
		}

		public bool EmailConfirmed
		{
			set { SetProperty(ref _EmailConfirmed, value); }
			get { return _EmailConfirmed; }
		}

		/// <summary>
		/// PasswordHash and SecurityStamp carry no JsonIgnore, so they serialize like the other
		/// properties.
		/// </summary>
		public string PasswordHash
		{
			set { SetProperty(ref _PasswordHash, value); }
			get { return _PasswordHash; }
		}

		public string SecurityStamp
		{
			set { SetProperty(ref _SecurityStamp, value); }
			get { return _SecurityStamp; }
		}

		public string PhoneNumber
		{
			set { SetProperty(ref _PhoneNumber, value); }
			get { return _PhoneNumber; }
		}

		public bool PhoneNumberConfirmed
		{
			set { SetProperty(ref _PhoneNumberConfirmed, value); }
			get { return _PhoneNumberConfirmed; }
		}

		public bool TwoFactorEnabled
		{
			set { SetProperty(ref _TwoFactorEnabled, value); }
			get { return _TwoFactorEnabled; }
		}

		/// <summary>
		/// Nullable, so null stands for no recorded lockout end.
		/// </summary>
		public DateTime? LockoutEndDateUtc
		{
			set { SetProperty(ref _LockoutEndDateUtc, value); }
			get { return _LockoutEndDateUtc; }
		}

		public bool LockoutEnabled
		{
			set { SetProperty(ref _LockoutEnabled, value); }
			get { return _LockoutEnabled; }
		}

		public int AccessFailedCount
		{
			set { SetProperty(ref _AccessFailedCount, value); }
			get { return _AccessFailedCount; }
		}

		public string UserName
		{
			set { SetProperty(ref _UserName, value); }
			get { return _UserName; }
		}

		/// <summary>
		/// Active is a nullable bool, so besides true and false it can be null, which callers must
		/// handle separately from false.
		/// </summary>
		public bool? Active
		{
			set { SetProperty(ref _Active, value); }
			get { return _Active; }
		}

		public DateTime? LastLogin
		{
			set { SetProperty(ref _LastLogin, value); }
			get { return _LastLogin; }
		}

		public string Discriminator
		{
			set { SetProperty(ref _Discriminator, value); }
			get { return _Discriminator; }
		}

		/// <summary>
		/// Stored as a byte, so only values 0 to 255 fit.
		/// </summary>
		public byte UserType
		{
			set { SetProperty(ref _UserType, value); }
			get { return _UserType; }
		}

		public string UserPhoto
		{
			set { SetProperty(ref _UserPhoto, value); }
			get { return _UserPhoto; }
		}

		public string FullName
		{
			set { SetProperty(ref _FullName, value); }
			get { return _FullName; }
		}

		public int? CustomerId
		{
			set { SetProperty(ref _CustomerId, value); }
			get { return _CustomerId; }
		}

		public int? PartnerId
		{
			set { SetProperty(ref _PartnerId, value); }
			get { return _PartnerId; }
		}

		public DateTime? LastTokenIssued
		{
			set { SetProperty(ref _LastTokenIssued, value); }
			get { return _LastTokenIssued; }
		}

		public int? ProviderId
		{
			set { SetProperty(ref _ProviderId, value); }
			get { return _ProviderId; }
		}

		public int? ProfileId
		{
			set { SetProperty(ref _ProfileId, value); }
			get { return _ProfileId; }
		}

		public int? StoreId
		{
			set { SetProperty(ref _StoreId, value); }
			get { return _StoreId; }
		}

		public int? EmployeeId
		{
			set { SetProperty(ref _EmployeeId, value); }
			get { return _EmployeeId; }
		}

		/// <summary>
		/// Nullable and kept apart from the non-nullable AccessFailedCount; nothing in this class
		/// keeps the two in step.
		/// </summary>
		public int? ErrorLoginQty
		{
			set { SetProperty(ref _ErrorLoginQty, value); }
			get { return _ErrorLoginQty; }
		}

		public int? TenantUserJobTypeId
		{
			set { SetProperty(ref _TenantUserJobTypeId, value); }
			get { return _TenantUserJobTypeId; }
		}

		public DateTime? ResetPasswordEmailDateLimit
		{
			set { SetProperty(ref _ResetPasswordEmailDateLimit, value); }
			get { return _ResetPasswordEmailDateLimit; }
		}

		/// <summary>
		/// JsonIgnore leaves Tenant out of JSON in both directions, so a deserialized instance has
		/// a null Tenant until code sets it.
		/// </summary>
		[JsonIgnore]
		public TenantResult Tenant
		{
			set { SetProperty(ref _Tenant, value); }
			get { return _Tenant; }
		}

		/// <summary>
		/// Setting this property swaps in a whole new collection instance, so anything still
		/// holding the old ObservableCollection keeps observing the discarded one.
		/// </summary>
		public ObservableCollection<TenantUserHistoryResult> TenantUserHistory
		{
			set { SetProperty(ref _TenantUserHistory, value); }
			get { return _TenantUserHistory; }
		}
	}
}
