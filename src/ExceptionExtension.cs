using System;
using System.Text;

namespace Galritec
{
    public static class ExceptionExtension
    {
        /// <summary>
        /// The message of the exception and of every inner exception, one a line, with the stack
        /// trace of the outer one when asked.
        /// </summary>
        public static string GetCompleteExceptionMessage(this Exception ex, bool includeStackTrace = false)
        {
            if (ex == null) return "";

            var text = new StringBuilder(ex.GetExceptionMessages());

            if (includeStackTrace && ex.StackTrace != null)
            {
                text.AppendLine().Append(ex.StackTrace);
            }

            return text.ToString();
        }

        public static string GetExceptionMessages(this Exception ex)
        {
            var text = new StringBuilder();

            for (var current = ex; current != null; current = current.InnerException)
            {
                if (text.Length > 0) text.AppendLine();
                text.Append(current.Message);
            }

            return text.ToString();
        }
    }
}
