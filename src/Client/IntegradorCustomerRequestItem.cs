using System;
using System.ComponentModel.DataAnnotations;

namespace Galritec.Client
{
    /// <summary>
    /// One customer row; sales point to it by CustomerDocument and CustomerFields rows by Document.
    /// </summary>
    [DomainName("Customer")]
    public class IntegradorCustomerRequestItem
    {
        public string CustomerDocument { get; set; }

        public string CustomerName { get; set; }

        public string Email { get; set; }

        public string PhoneNumber { get; set; }

        public DateTime? BirthDate { get; set; }

        /// <summary>
        /// GenderEnum as a byte: 1 Masculino, 2 Feminino.
        /// </summary>
        public byte? Gender { get; set; }
    }
}
