/*
 * Wraps a plain list of SKU strings, null until assigned.
 */
using System.Collections.Generic;

namespace Galritec.Model
{
    public class GiftListItemSkuList
    {
        public List<string> Skus { get; set; }
    }
}
