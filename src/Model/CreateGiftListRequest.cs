/*
 * A new gift list: name and type, event date, place and city, and the owning customer's document
 * and email.
 */
using System;

namespace Galritec.Model
{
    public class CreateGiftListRequest
    {
        public string Name { get; set; }
        public GiftListTypeEnum GiftListType { get; set; }
        public DateTime EventDate { get; set; }
        public string EventLocation { get; set; }
        public string EventCity { get; set; }
        public string CustomerDocument { get; set; }
        public string CustomerEmail { get; set; }
    }
}
