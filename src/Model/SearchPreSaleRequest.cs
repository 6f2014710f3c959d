/*
 * Search filter made of an optional start date, null when unset, and a pre-sale number.
 */
using System;

namespace Galritec.Model
{
    public class SearchPreSaleRequest
    {
        public DateTime? StartDate { get; set; }

        public string PreSaleNumber { get; set; }
    }
}
