/*
 * Stores one client installation's settings: its URL, credentials, store and terminal codes and
 * sync and upload intervals. It also records the last ping, download and inventory-upload times,
 * along with flags such as UpdateRequired, SendLog, OfflineClient and UploadInventory. It has no
 * navigation properties, so nothing here links it to other entities.
 */
namespace Galritec.Model
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class ClientInfo
    {
        [Key]
        [Column(TypeName="integer")]
        public int Id { get; set; }
        public string Environment { get; set; }
        public string ClientId { get; set; }
        public string Url { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string ClientVersion { get; set; }
        /// <summary>
        /// Plain integers whose unit is not fixed by this class.
        /// </summary>
        public int SyncInterval { get; set; }
        public int UploadInterval { get; set; }
        public Nullable<System.DateTime> LastPingTime { get; set; }
        public bool UpdateRequired { get; set; }
        public string StoreCode { get; set; }
        public string TerminalCode { get; set; }
        public string SourcePos { get; set; }
        public Nullable<System.DateTime> LastDownloadTime { get; set; }
        public string Path { get; set; }
        public int Revision { get; set; }
        public bool SendLog { get; set; }
        public byte EcommerceType { get; set; }
        public bool OfflineClient { get; set; }
        public string LocalConnectionString { get; set; }
        public bool UploadInventory { get; set; }
        public Nullable<System.DateTime> LastInventoryUpload { get; set; }
    }
}
