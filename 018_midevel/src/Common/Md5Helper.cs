using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace midevel.Common
{
    public static class Md5Helper
    {
        /// <summary>
        /// Signs a request: the parameters sorted by name as name=value joined with '&amp;', the
        /// secret appended, MD5 as upper-case hex.
        /// </summary>
        public static string CreateSignMd5Ext(Dictionary<string, object> data, string secret)
        {
            string text = string.Join("&", data.OrderBy(a => a.Key, System.StringComparer.Ordinal).Select(a => a.Key + "=" + a.Value)) + secret;
            using (MD5 md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("X2")));
            }
        }
    }
}
