/*
 * History entry with its own id, a tenant user id, a non-nullable date and a description.
 */
using System;

namespace Galritec.Model
{
    public class TenantUserHistoryResult
    {
        public int Id { get; set; }

        public int TenantUserId { get; set; }

        public DateTime Date { get; set; }

        public string Description { get; set; }
    }
}
