using System;

namespace EvneTro
{
    /// <summary>
    /// 转换帮助类: blank input or a failed conversion gives 0.
    /// </summary>
    public static class KmConverHelper
    {
        public static int StrToInt(object str)
        {
            int.TryParse(Convert.ToString(str)?.Trim(), out int i);
            return i;
        }

        public static long StrToLong(object str)
        {
            long.TryParse(Convert.ToString(str)?.Trim(), out long l);
            return l;
        }

        public static double StrToDouble(object str)
        {
            double.TryParse(Convert.ToString(str)?.Trim(), out double d);
            return d;
        }
    }
}
