using System;
using System.IO;

namespace K.WindowShell
{
    /// <summary>
    /// 启动早期（NLog 尚未就绪）的日志：logs\Shell\yyyyMMdd.log
    /// </summary>
    public static class LoggerHelper
    {
        /// <summary>
        /// Errors are swallowed so logging can never break startup. Each day gets one file, which
        /// is appended to.
        /// </summary>
        public static void WriteLog(string msg)
        {
            try
            {
                string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs", "Shell");
                // Does nothing when the folder already exists.
                Directory.CreateDirectory(dir);
                File.AppendAllText(Path.Combine(dir, DateTime.Now.ToString("yyyyMMdd") + ".log"),
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + msg + Environment.NewLine);
            }
            catch (Exception)
            {
            }
        }
    }
}
