using System.Collections.Generic;
using Galritec.Callback.SalesmanApp;

namespace Galritec.Model
{
    public class SearchProductResult : GalritecApiResult
    {
        /// <summary>
        /// Id and description of each product found; GetProduct(Id) gives the detail.
        /// </summary>
        public List<KeyValueInfo> Products { get; set; }
    }
}
