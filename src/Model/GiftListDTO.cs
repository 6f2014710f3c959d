/*
 * Gift list record: integer id, name, type enum, event date and place, customer document and
 * email, and a list of GiftListMemberDTO members.
 */
using System;
using System.Collections.Generic;

namespace Galritec.Model
{
    public class GiftListDTO
    {
        public int GiftListId { get; set; }
        public string Name { get; set; }
        public GiftListTypeEnum GiftListType { get; set; }
        /// <summary>
        /// Non-nullable, so an unset date reads as DateTime.MinValue.
        /// </summary>
        public DateTime EventDate { get; set; }
        public string EventLocation { get; set; }
        public string EventCity { get; set; }
        public string CustomerDocument { get; set; }
        public string CustomerEmail { get; set; }
        public List<GiftListMemberDTO> Members { get; set; }
    }
}
