/*
 * One user's sales figures: total value, number of sales and goal value, keyed by user id.
 */
namespace Galritec.Callback.SalesmanApp
{
    public class UserHierarchyInfo
    {
        public int UserId { get; set; }

        public string Name { get; set; }

        public decimal Sales { get; set; }

        public int SalesQty { get; set; }

        public decimal Goal { get; set; }
    }
}
