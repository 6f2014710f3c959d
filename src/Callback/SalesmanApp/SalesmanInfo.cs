namespace Galritec.Callback.SalesmanApp
{
    public class SalesmanInfo
    {
        public int UserId { get; set; }

        public string SalesmanCode { get; set; }

        public string SalesmanName { get; set; }

        public string StoreName { get; set; }

        /// <summary>
        /// Position of the salesman among the store's salesmen by month-to-date sales.
        /// </summary>
        public byte Ranking { get; set; }
    }
}
