/*
 * Pairs a customer activity type id with the description to show.
 */
namespace Galritec.Callback.SalesmanApp
{
    public class CustomerActivityTypeResult
    {
        public int Id { get; set; }

        public string Description { get; set; }
    }
}
