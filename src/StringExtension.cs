using System.Linq;

namespace Galritec
{
    public static class StringExtension
    {
        /// <summary>
        /// An NSU that a sale can be confirmed or cancelled with: not empty, and not the "COFFLINE"
        /// that ProcessaOperacao answers when the client was never synchronized.
        /// </summary>
        public static bool IsValidTransaction(this string transactionNumber)
        {
            return !string.IsNullOrWhiteSpace(transactionNumber) && transactionNumber != "COFFLINE";
        }

        public static string Left(this string text, int length)
        {
            if (text == null || text.Length <= length) return text;

            return text.Substring(0, length);
        }

        /// <summary>
        /// Pads both sides so the text stands in the middle of totalWidth.
        /// </summary>
        public static string PadCenter(this string text, int totalWidth, char paddingChar)
        {
            text = text ?? "";
            var left = (totalWidth - text.Length) / 2;

            return text.PadLeft(text.Length + (left > 0 ? left : 0), paddingChar).PadRight(totalWidth, paddingChar);
        }

        public static string FormatWith(this string format, params object[] args)
        {
            return string.Format(format, args);
        }

        /// <summary>
        /// True when the text contains any of the values.
        /// </summary>
        public static bool Contains(this string text, string[] values)
        {
            return text != null && values.Any(text.Contains);
        }
    }
}
