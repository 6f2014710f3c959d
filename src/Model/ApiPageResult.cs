namespace Galritec.Model
{
    /// <summary>
    /// Paging of a reply: the total of rows that the query found.
    /// </summary>
    public class ApiPageResult : GalritecApiResult
    {
        public int TotalRows { get; set; }
    }
}
