/*
 * Reply to a customer query, carrying the customer's numeric id.
 */
namespace Galritec.Model
{
    public class ConsultaClienteResult : GalritecApiResult
    {
        public int Id { get; set; }
    }
}
