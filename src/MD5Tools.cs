using System.Security.Cryptography;
using System.Text;

namespace Galritec
{
    public static class MD5Tools
    {
        /// <summary>
        /// The MD5 of the UTF-8 text, as lower-case hexadecimal.
        /// </summary>
        public static string GetHash(MD5 md5, string data)
        {
            var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(data ?? ""));
            var text = new StringBuilder();

            foreach (var b in hash)
            {
                text.Append(b.ToString("x2"));
            }

            return text.ToString();
        }
    }
}
