/*
 * Result holding a list of SaleCategory rows, each an integer id with code and description
 * strings.
 */
using System.Collections.Generic;

namespace Galritec.Model
{
    public class SaleCategoryResult : GalritecApiResult
    {
        public List<SaleCategory> Categories { get; set; }
    }

    public class SaleCategory
    {
        public int Id { get; set; }

        public string Code { get; set; }

        public string Description { get; set; }
    }
}
