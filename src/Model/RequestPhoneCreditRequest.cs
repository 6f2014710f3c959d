/*
 * Request made of four strings: store, operator and product codes, plus a phone number.
 */
namespace Galritec.Model
{
    public class RequestPhoneCreditRequest
    {
        public string StoreCode { get; set; }
        public string OperatorCode { get; set; }
        public string ProductCode { get; set; }
        public string PhoneNumber { get; set; }
    }
}
