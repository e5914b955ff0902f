using System;
using System.IO;

namespace midevel
{
    /// <summary>Appends dated lines to log\MideVel_yyyyMMdd.log beside the program.</summary>
    public static class MideVelLog
    {
        private static readonly object locker = new object();

        public static void WriteLog(string msg, string detail = "", Exception ex = null)
        {
            try
            {
                string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log");
                Directory.CreateDirectory(dir);
                string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + msg
                    + (string.IsNullOrEmpty(detail) ? "" : " " + detail) + (ex == null ? "" : " " + ex) + Environment.NewLine;
                lock (locker)
                {
                    File.AppendAllText(Path.Combine(dir, "MideVel_" + DateTime.Now.ToString("yyyyMMdd") + ".log"), line);
                }
            }
            catch (Exception) { }
        }
    }
}
