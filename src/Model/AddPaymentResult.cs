/*
 * Reply to adding payments, carrying a list of sale payments.
 */
using System.Collections.Generic;

namespace Galritec.Model
{
    public class AddPaymentResult : GalritecApiResult
    {
        public List<SalePayment> Payments { get; set; }
    }
}
