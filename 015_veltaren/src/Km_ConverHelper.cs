/*
 * Static helpers for two jobs: switching a control's native disabled style bit through the Win32
 * window-style calls, and turning loosely typed values such as DataRow cells into numbers with 0
 * as the fallback. The enable helpers read the current style with GetWindowLong and write it back
 * with only WS_DISABLED changed, leaving the Control.Enabled property untouched. Each conversion
 * calls ToString on its argument, treats blank text as 0, and swallows any conversion exception so
 * the result stays 0.
 */
using System;
using System.Windows.Forms; 
using System.Runtime.InteropServices;
 
using Km_ProxyBalance; 

namespace veltaren
{
    public static class Km_ConverHelper
    {
        /// <summary>
        /// Index of the window style in Get/SetWindowLong; WS_DISABLED is the single style bit the
        /// helpers set or clear.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const int WS_DISABLED = 0x08000000;

        /// <summary>
        ///  禁用指定控件
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="nIndex"></param>
        /// <param name="wndproc"></param>
        /// <returns></returns>
        [DllImport("user32.dll ", EntryPoint = "SetWindowLong")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int wndproc);

        [DllImport("user32.dll ", EntryPoint = "GetWindowLong")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        /// <summary>
        ///  方法外部调用
        /// </summary>
        /// <param name="c"></param>
        /// <param name="enabled"></param>
        public static void SetControlEnabled(Control c, bool enabled)
        {
            // Reading Handle on a disposed control would throw, so disposed controls are skipped;
            // a live control without a handle gets one created by the calls below.
            if (c.IsDisposed) return;

            // Enabling ANDs the style with the complement of WS_DISABLED to clear just that bit,
            // disabling ORs it in, and every other style bit is kept.
            if (enabled)
                SetWindowLong(c.Handle, GWL_STYLE, ~WS_DISABLED & GetWindowLong(c.Handle, GWL_STYLE));
            else
                SetWindowLong(c.Handle, GWL_STYLE, WS_DISABLED | GetWindowLong(c.Handle, GWL_STYLE));
        }

        public static void SetControlEnableds(Control[] cs, bool enabled)
        {
            // The array must not be null, and each entry goes through the same disposed check.
            foreach (Control c in cs)
                SetControlEnabled(c, enabled);

        }

        /// <summary>
        /// 转换为Double类型
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static Double ToDouble(object str)
        {
            Double double_str = 0;

            // str must not be null, because ToString runs outside the try; DBNull.Value gives an
            // empty string, so an empty database cell returns 0.
            string strTemp = str.ToString();
            if (string.IsNullOrWhiteSpace(strTemp))
                double_str = 0;
            else
            {
                try
                {
                    // Parses with the current culture; text such as abc throws FormatException,
                    // which the empty catch turns into 0.
                    double_str = Convert.ToDouble(strTemp);
                }
                catch
                {
                }
            }

            return double_str;
        }

        /// <summary>
        /// 转换为Int32类型
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static Int32 ToInt(object str)
        {
            Int32 int_str = 0;

            string strTemp = str.ToString();
            if (string.IsNullOrWhiteSpace(strTemp))
                int_str = 0;
            else
            {
                try
                {
                    // Going through decimal lets text such as 2.6 be accepted; the integer
                    // conversion rounds half to even, so 2.5 gives 2 and 3.5 gives 4.
                    int_str = Convert.ToInt16(Convert.ToDecimal(strTemp));
                }
                catch
                {
                }
            }

            return int_str;
        }

        /// <summary>
        /// 转换为Decimal类型
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static decimal ToDecimal(object str)
        {
            decimal decimal_str = 0;

            string strTemp = str.ToString();
            if (string.IsNullOrWhiteSpace(strTemp))
                decimal_str = 0;
            else
            {
                try
                {
                    decimal_str = Convert.ToDecimal(strTemp);
                }
                catch
                {
                }
            }

            return decimal_str;
        }

        /// <summary>
        /// 转换为Int64类型
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static Int64 ToInt64(object str)
        {
            Int64 int_str = 0;

            string strTemp = str.ToString();
            if (string.IsNullOrWhiteSpace(strTemp))
                int_str = 0;
            else
            {
                try
                {
                    // Same decimal route: 12.5 gives 12, 13.5 gives 14, and a failure at either
                    // step leaves 0.
                    int_str = Convert.ToInt64(Convert.ToDecimal(strTemp));
                }
                catch
                {
                }
            }

            return int_str;
        }

        /// <summary>
        /// 转换为Int类型
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static Int32 ToInt32(object str)
        {
            Int32 int_str = 0;

            string strTemp = str.ToString();
            if (string.IsNullOrWhiteSpace(strTemp))
                int_str = 0;
            else
            {
                try
                {
                    // Same decimal route as ToInt64: 7.5 rounds to 8, and any failure returns 0.
                    int_str = Convert.ToInt32(Convert.ToDecimal(strTemp));
                }
                catch
                {
                }
            }

            return int_str;
        } 
    }
}
