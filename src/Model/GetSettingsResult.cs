/*
 * Result carrying client settings as flat values: booleans, integer intervals and revisions, two
 * user-name strings, and an optional last ping time.
 */
using System;

namespace Galritec.Model
{
    public class GetSettingsResult : GalritecApiResult
    {
        public bool CleanOfflineData { get; set; }

        /// <summary>
        /// Stored as a single byte, so values range from 0 to 255.
        /// </summary>
        public byte EcommerceType { get; set; }

        public bool KeepOffline { get; set; }

        /// <summary>
        /// Nullable, so a missing ping time stays null instead of reading as DateTime.MinValue.
        /// </summary>
        public DateTime? LastPingTime { get; set; }

        public int NextTimePing { get; set; }

        public bool OfflineClient { get; set; }

        public string RequestDatabaseUserName { get; set; }

        public string RequestLogUserName { get; set; }

        public bool ResetInventory { get; set; }

        public bool SendLog { get; set; }

        public int SyncInterval { get; set; }

        public int TenantRevision { get; set; }

        public bool UpdateRequired { get; set; }

        public bool UpdateRevision { get; set; }

        public bool UpdateShared { get; set; }

        public int UploadInterval { get; set; }

        public bool UploadInventory { get; set; }
    }
}
