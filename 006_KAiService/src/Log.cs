/*
 * Appends timestamped entries to a daily UTF-8 file under Logs\Ai in the application base
 * directory, named Ai followed by the date as yyyyMMdd. Each entry has a blank line, a banner with
 * the time to the millisecond, the source and method, the optional exception message and stack
 * trace, the banner again and a blank line. Any error while writing is caught and ignored, so
 * logging never throws to callers.
 */
using System;
using System.IO;
using System.Text;

namespace K.AiService
{
    public static class Log
    {
        public static void WriteLog(string errorSource, string errorMethod = "", Exception e = null)
        {
            var filePath = AppDomain.CurrentDomain.BaseDirectory + "\\Logs\\Ai";
            try
            {
                var directoryInfo = Directory.CreateDirectory(filePath);
                if (!directoryInfo.Exists)
                {
                    directoryInfo.Create();
                }
                // Opened in append mode, so the first write of each day creates that day's file.
                StreamWriter w = new StreamWriter(string.Format("{0}\\Ai{1:yyyyMMdd}.log", filePath, DateTime.Now), true, Encoding.GetEncoding("utf-8"));

                string now = string.Format("================================{0:yyyy-MM-dd HH:mm:ss:fff}================================", DateTime.Now);

                w.WriteLine(string.Empty);
                w.WriteLine(now);
                w.WriteLine("方法:" + errorSource + " " + errorMethod);
                if (e != null)
                {
                    // Only the first inner exception's message is appended, directly after the
                    // outer message.
                    w.WriteLine("错误消息: " + e.Message + (e.InnerException == null ? "" : e.InnerException.Message));
                    w.WriteLine("调用堆栈: " + e.StackTrace);
                }
                w.WriteLine(now);
                w.WriteLine(string.Empty);
                w.Flush();
                w.Close();
            }
            catch (Exception)
            {

            }
        }
    }
}
