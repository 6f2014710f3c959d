/*
 * Result type holding a list of Product entries, null until assigned.
 */
using System.Collections.Generic;

namespace Galritec.Model
{
    public class ProductResult : GalritecApiResult
    {
        public List<Product> Products { get; set; }
    }
}
