// Stands in for Apache commons-text's StringEscapeUtils.unescapeJava, which the SDK's WelrarexResponse
// calls (it was missing from the SDK's own build, so those calls threw NoClassDefFoundError).
using System.Text;

namespace org.apache.commons.text
{
    public static class StringEscapeUtils
    {
        public static string unescapeJava(string s)
        {
            if (s == null) return null;
            var sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c != '\\' || i + 1 == s.Length) { sb.Append(c); continue; }
                char n = s[++i];
                switch (n)
                {
                    case 'n': sb.Append('\n'); break;
                    case 't': sb.Append('\t'); break;
                    case 'r': sb.Append('\r'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u' when i + 4 < s.Length: sb.Append((char)System.Convert.ToInt32(s.Substring(i + 1, 4), 16)); i += 4; break;
                    default: sb.Append(n); break;
                }
            }
            return sb.ToString();
        }
    }
}
