using System;
using System.IO;
using System.Text;

namespace Km_CalculateWeightScale
{
    /// <summary>
    /// 称重日志: one file a day under logs\Scale beside the program; PrintName is the printer port
    /// the MaiKeSi driver prints to.
    /// </summary>
    public class Km_ScaleLog
    {
        private static readonly object sync = new object();

        public static string PrintName { get; set; } = "";

        public static void WriteLog(string errorSource, string errorMethod = "", Exception e = null)
        {
            // Every failure, including a locked or read-only log folder, is swallowed so logging
            // never throws to the caller.
            try
            {
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs", "Scale");
                Directory.CreateDirectory(path);
                StringBuilder sb = new StringBuilder();
                // All lines of an entry are built first, so a single append writes them together.
                sb.AppendLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + errorSource);
                if (!string.IsNullOrEmpty(errorMethod)) sb.AppendLine("    " + errorMethod);
                if (e != null) sb.AppendLine("    " + e);
                // The lock orders writers inside this process only.
                lock (sync)
                {
                    // The file name takes the date at write time, so entries after midnight go
                    // into the next day's file.
                    File.AppendAllText(Path.Combine(path, "Scale" + DateTime.Now.ToString("yyyyMMdd") + ".log"), sb.ToString(), Encoding.UTF8);
                }
            }
            catch { }
        }
    }

    /// <summary>返回值 (cast into Returns: 1 ok, -1 failed)</summary>
    public class ScaleFunctionReturnValue
    {
        /// <summary>
        /// The same 1 and -1 as returnFlag and ReturnEnum.
        /// </summary>
        public const int SUCCESS = 1;
        public const int FAILED = -1;
    }

    public class Km_ScaleDll
    {
        public enum returnFlag
        {
            successFlag = 1,
            errorFlag = -1
        }
    }
}

namespace Km_ScaleCommu
{
    public enum ReturnEnum
    {
        /// <summary>
        /// Succee is spelled as it stands; the values match ScaleFunctionReturnValue.
        /// </summary>
        Succee = 1,
        Error = -1
    }
}
