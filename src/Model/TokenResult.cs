/*
 * Result carrying an access token, its expiry time, a tenant id, a URL, a user email and an Error
 * string.
 */
using System;

namespace Galritec.Model
{
    public class TokenResult : GalritecApiResult
    {
        public string Error { get; set; }

        public DateTime ExpiresDateTime { get; set; }

        public int TenantId { get; set; }

        public string Url { get; set; }

        public string UserEmail { get; set; }

        public string access_token { get; set; }
    }
}
