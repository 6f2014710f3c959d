/*
 * Defines two custom attributes, one empty and one holding a constructor-supplied name.
 */
using System;

namespace Galritec
{
    public class SkipPropertyAttribute : Attribute
    {
        public SkipPropertyAttribute()
            : base()
        { }
    }
    public class DomainNameAttribute : Attribute
    {
        public string Name { get; set; }
        public DomainNameAttribute(string name)
            : base()
        {
            // Stored as given; null or empty names are not rejected.
            this.Name = name;
        }
    }
}
