/*
 * Extends GalritecApiResult with lists of sale items and payments, both null until assigned.
 */
using System.Collections.Generic;

namespace Galritec.Model
{
    public class GetCustomerChangeDetailResult : GalritecApiResult
    {
        public List<SaleItem> Items { get; set; }

        public List<SalePayment> Payments { get; set; }
    }
}
