/*
 * Holds one agenda entry: the customer with name and phone, an optional activity type, a
 * description, the scheduled date and time, and a schedule status.
 */
using System;

namespace Galritec.Callback.SalesmanApp
{
    /// <summary>
    /// An entry of the salesman's agenda.
    /// </summary>
    public class ActivityInfo
    {
        /// <summary>
        /// RegisterActivityRequest.ActivityId holds this value when an activity concludes the
        /// entry.
        /// </summary>
        public int Id { get; set; }

        public int CustomerId { get; set; }

        public string CustomerName { get; set; }

        public string PhoneNumber { get; set; }

        public int? CustomerActivityTypeId { get; set; }

        public string Description { get; set; }

        public DateTime DateTime { get; set; }

        public ScheduleStatus Status { get; set; }
    }
}
