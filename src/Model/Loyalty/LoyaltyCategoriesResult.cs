/*
 * Result that carries loyalty categories as an IList, which stays null until assigned.
 */
using System.Collections.Generic;

namespace Galritec.Model.Loyalty
{
    public class LoyaltyCategoriesResult : GalritecApiResult
    {
        public IList<LoyaltyCategory> LoyaltyCategories { get; set; }
    }
}
