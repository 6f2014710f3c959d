/*
 * Carries only the id of the operation to be ended.
 */
namespace Galritec.Callback.SalesmanApp
{
    public class EndOperationRequest
    {
        public int OperationId { get; set; }
    }
}
