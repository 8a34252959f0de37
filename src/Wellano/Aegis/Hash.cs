using System.Security.Cryptography;
using System.Text;

namespace Wellano.Aegis
{
    public static class Hash
    {
        /// <summary>
        /// MD5 of the UTF-8 bytes as 32 lower-case hex digits; used for PlayerPrefs keys.
        /// </summary>
        public static string ComputeMD5(string text)
        {
            using (var md5 = MD5.Create())
            {
                var bytes = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
                var builder = new StringBuilder(bytes.Length * 2);
                foreach (var b in bytes)
                {
                    builder.Append(b.ToString("x2"));
                }
                return builder.ToString();
            }
        }
    }
}
