/*
 * Result wrapping a list of PreSaleResult, each of which is itself a full GalritecApiResult.
 */
using System.Collections.Generic;

namespace Galritec.Model
{
    public class PreSaleListResult : GalritecApiResult
    {
        public List<PreSaleResult> PreSales { get; set; }
    }
}
