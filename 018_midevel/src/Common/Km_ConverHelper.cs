using System;

namespace midevel
{
    /// <summary>Text to number; 0 on blank input or when the text is not a number.</summary>
    public static class Km_ConverHelper
    {
        public static decimal StrToDecimal(object value)
        {
            decimal d;
            return decimal.TryParse(Convert.ToString(value).Trim(), out d) ? d : 0;
        }

        public static double StrToDouble(object value)
        {
            double d;
            return double.TryParse(Convert.ToString(value).Trim(), out d) ? d : 0;
        }

        public static int StrToInt(object value)
        {
            int i;
            return int.TryParse(Convert.ToString(value).Trim(), out i) ? i : 0;
        }

        public static long StrToLong(object value)
        {
            long l;
            return long.TryParse(Convert.ToString(value).Trim(), out l) ? l : 0;
        }
    }

    public static class Km_SqlHelper
    {
        /// <summary>Field n (1-based) of text split at sep, or "" when there is no such field.</summary>
        public static string SQL_Xsubs(string text, char sep, int n)
        {
            string[] parts = (text ?? "").Split(sep);
            return n >= 1 && n <= parts.Length ? parts[n - 1] : "";
        }
    }
}
