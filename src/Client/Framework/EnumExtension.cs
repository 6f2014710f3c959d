using System;

namespace Galritec.Client.Framework
{
    public static class EnumExtension
    {
        /// <summary>
        /// True when the value is one of the list.
        /// </summary>
        public static bool InList<T>(T value, params T[] list) where T : struct, Enum
        {
            return ObjectExtension.InList(value, list);
        }
    }
}
