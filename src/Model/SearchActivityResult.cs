using System;
using System.Collections.Generic;
using Galritec.Callback.SalesmanApp;

namespace Galritec.Model
{
    public class SearchActivityResult : GalritecApiResult
    {
        public List<CustomerActivityDetail> Activities { get; set; }

        /// <summary>
        /// The server's time of the search, from which the app syncs next.
        /// </summary>
        public DateTime SyncDate { get; set; }
    }
}
