/*
 * Static helpers for the display classes. WriteLog appends a block to a per-day log file, and
 * GetCharByNumber turns a character code into a one-character string used to build device
 * commands. GetASCII, GetFill and Delay cover code dumps, repeated padding and blocking waits.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Threading;

namespace KmCustomerDisplay
{
    public class Share
    {
        /// <summary>
        /// 记录日志到文件Log里每天一个txt方便查找问题
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public static void WriteLog(string errorSource, string errorMethod,  Exception e)
        {
            // The log folder sits under the process's current directory, which can differ from the
            // program's own folder.
            string logPath = Environment.CurrentDirectory + @"\Log";
            // Any failure inside this block is swallowed, so a logging problem does not reach the
            // caller.
            try
            {
                // CreateDirectory does nothing when the folder already exists.
                DirectoryInfo dir = Directory.CreateDirectory(logPath);
                if (!dir.Exists)
                {
                    dir.Create();
                }
                // Opens the file in append mode with GB2312 encoding; the yyyyMMdd date in the
                // name gives one file per day.
                StreamWriter sw = new StreamWriter(logPath + string.Format(@"\客显{0}.log", DateTime.Now.ToString("yyyyMMdd")), true, Encoding.GetEncoding("gb2312"));
                string lineSign = string.Format("================================{0}================================", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

                sw.WriteLine(string.Empty);
                sw.WriteLine(lineSign);
                sw.WriteLine(string.Format("错 误 源: {0}", errorSource));
                sw.WriteLine(string.Format("错误方法: {0}", errorMethod));
                // With a null exception, as in the trace calls from the display classes, only the
                // separator, source and method lines are written.
                if (e != null)
                {
                    // The inner exception's message is appended straight after the outer one, with
                    // no separator.
                    sw.WriteLine(string.Format("错误消息: {0}", e.Message + (e.InnerException == null ? "" : e.InnerException.Message)));
                    sw.WriteLine(string.Format("调用堆栈: {0}", e.StackTrace));
                }
                sw.WriteLine(lineSign);
                sw.WriteLine(string.Empty);
                sw.Flush();
                sw.Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// 编码获取
        /// </summary>
        /// <param name="unicodeString"></param>
        /// <returns></returns>
        internal static string GetASCII(string unicodeString)
        {
            StringBuilder ret = new StringBuilder();
            System.Text.ASCIIEncoding asciiEncoding = new System.Text.ASCIIEncoding();
            // ASCIIEncoding replaces characters outside ASCII with '?', so they appear as 63.
            // Example: "AB" gives "6566", because the decimal values are joined without
            // separators.
            byte[] byteArray = asciiEncoding.GetBytes(unicodeString);
            foreach (byte b in byteArray)
            {
                ret.Append(b);
            }
            return ret.ToString();
        }
        /// <summary>
        /// 转化
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        internal static string GetCharByNumber(int number)
        {
            // Example: 65 gives "A"; the display classes pass control codes such as 13 through
            // this method.
            return ((char)number).ToString();
        }
        /// <summary>
        /// 自动填充器
        /// </summary>
        /// <param name="filler"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        internal static string GetFill(string filler, int length)
        {
            // Appends whole copies until the text is longer than length, then cuts it to length.
            // Example: GetFill("ab", 5) builds "ababab" and returns "ababa", and a length of 0
            // returns "".
            StringBuilder sb = new StringBuilder();
            while (sb.ToString().Length <= length)
            {
                sb.Append(filler);
            }
            return sb.ToString(0, length);
        }
        /// <summary>
        /// 延迟方法
        /// </summary>
        /// <param name="milliseconds"></param>
        public static void Delay(int milliseconds)
        {
            // Blocks the calling thread for the given number of milliseconds.
            System.Threading.Thread.Sleep(milliseconds);
        }

        private static void timer_Tick(object sender, EventArgs e)
        {
        }
    }
}
