/*
 * Holds one entry of what a copy has visited: the property name and key of an object, whether it
 * is the first object, and the same pair for its parent. Both constructors only set these five
 * properties.
 */
namespace Galritec.Framework
{
    /// <summary>
    /// An object already copied by CopyPropertiesFrom, so that a cycle of references is copied
    /// once.
    /// </summary>
    public class SkipPropertyOnCopy
    {
        /// <summary>
        /// Shorthand for an entry with no parent, which fills the parent fields itself.
        /// </summary>
        public SkipPropertyOnCopy(string propertyName, object key, bool isFirstObject)
            : this(propertyName, key, isFirstObject, "", 0)
        {
        }

        public SkipPropertyOnCopy(string propertyName, object key, bool isFirstObject, string parentPropertyName, object parentKey)
        {
            PropertyName = propertyName;
            Key = key;
            IsFirstObject = isFirstObject;
            ParentPropertyName = parentPropertyName;
            ParentKey = parentKey;
        }

        public string PropertyName { get; set; }

        public object Key { get; set; }

        public bool IsFirstObject { get; set; }

        public string ParentPropertyName { get; set; }

        public object ParentKey { get; set; }
    }
}
