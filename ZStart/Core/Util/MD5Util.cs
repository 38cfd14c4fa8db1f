using System.Security.Cryptography;
using System.Text;

namespace ZStart.Core.Util
{
    public static class MD5Util
    {
        /// <summary>
        /// The MD5 digest of the UTF-8 text as 32 lower-case hex digits.
        /// </summary>
        public static string MDString(string text)
        {
            return System.Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text ?? string.Empty)));
        }
    }
}
