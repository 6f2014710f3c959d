/*
 * Data holder for a tenant id, user name, validity flag and expiration date.
 */
using System;

namespace Galritec.Client.Model.WebApi
{
    public class EnvironmentInfo
    {
        public int TenantId { get; set; }

        public string Username { get; set; }

        public bool IsValid { get; set; }

        public DateTime ExpirationDate { get; set; }
    }
}
