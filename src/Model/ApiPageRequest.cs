namespace Galritec.Model
{
    /// <summary>
    /// Paging of a request: the first row and how many rows.
    /// </summary>
    public class ApiPageRequest
    {
        public int Offset { get; set; }

        public int Rows { get; set; }
    }
}
