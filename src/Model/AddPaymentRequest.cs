/*
 * Adds a list of payments to the pre-sale with this id.
 */
using System.Collections.Generic;

namespace Galritec.Model
{
    public class AddPaymentRequest
    {
        public int PreSaleId { get; set; }

        public List<SalePayment> Payments { get; set; }
    }
}
