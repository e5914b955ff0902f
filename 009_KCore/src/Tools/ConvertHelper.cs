using System;

namespace K.Core.Tools
{
    /// <summary>
    /// Static helpers only; Dequal treats two doubles as equal when they differ by less than
    /// 10^-digital.
    /// </summary>
    public static class ConvertHelper
    {
        /// <summary>
        /// 若两个数据在digital精度下相等则返回True
        /// </summary>
        /// <param name="dataL"></param>
        /// <param name="dataR"></param>
        /// <param name="digital">比较的精度，0至15</param>
        /// <returns></returns>
        public static bool Dequal(double dataL, double dataR = 0, int digital = 4)
        {
            // The tolerance is 10^-digital and the test is strict: digital 4 gives 0.0001, so
            // 1.00004 equals 1.0.
            return Math.Abs(dataL - dataR) < (1.0 / (1.0 * Math.Pow(10d, digital)));
        }
    }
}
