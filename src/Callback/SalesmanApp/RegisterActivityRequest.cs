using System;

namespace Galritec.Callback.SalesmanApp
{
    public class RegisterActivityRequest
    {
        /// <summary>
        /// The agenda entry (ActivityInfo.Id) the activity concludes, if any.
        /// </summary>
        public int? ActivityId { get; set; }

        public int CustomerId { get; set; }

        public int CustomerActivityTypeId { get; set; }

        public int? CustomerActivityResponseTypeId { get; set; }

        public string Description { get; set; }

        public DateTime? DateTime { get; set; }
    }
}
