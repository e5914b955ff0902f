/*
 * Provides static helpers for the updater: two appending loggers that write to a per-day file
 * under logs\Updater beside the executable, a process killer by name, and a byte-count conversion.
 * Both loggers swallow every exception, so a logging failure never interrupts the caller.
 */
using K.Updater.Models;
using System;
using System.Diagnostics;
using System.IO;

namespace K.Updater
{
    public static class Share
    {
        /// <summary>
        /// 写入日志的公开静态方法，可以在任何地方调用
        /// </summary>
        /// <param name="errorSource">错误源</param>
        /// <param name="errorMethod">错误方法</param>
        /// <param name="e">错误信息</param>
        public static void WriteLog(string errorSource, string errorMethod, Exception e)
        {
            // Both loggers use one file per day, named with the current yyyyMMdd, in this folder;
            // CreateDirectory creates the folder when it is missing.
            string logDir = AppDomain.CurrentDomain.BaseDirectory + "\\logs\\Updater";
            try
            {
                DirectoryInfo dir = Directory.CreateDirectory(logDir);
                if (!dir.Exists)
                {
                    dir.Create();
                }
                // Opens in append mode with UTF-8, so entries from every run that day accumulate
                // in one file.
                StreamWriter sw = new StreamWriter(logDir + @"\" + "升级程序" + DateTime.Now.ToString("yyyyMMdd") + ".log", true, System.Text.Encoding.GetEncoding("utf-8"));
                string dateStr = string.Format("================================{0}================================", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                sw.WriteLine(string.Empty);
                sw.WriteLine(dateStr);
                sw.WriteLine(string.Format("错 误 源: {0}", errorSource));
                sw.WriteLine(string.Format("错误方法: {0}", errorMethod));
                // With a null exception, only the source and method are written between the two
                // separator lines. Otherwise the message is added, with any inner message joined
                // directly after it, followed by the stack trace.
                if (e != null)
                {
                    sw.WriteLine(string.Format("错误消息: {0}", e.Message + (e.InnerException == null ? "" : e.InnerException.Message)));
                    sw.WriteLine(string.Format("调用堆栈: {0}", e.StackTrace));
                }
                sw.WriteLine(dateStr);
                sw.WriteLine(string.Empty);
                sw.Flush();
                sw.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes a shorter entry to the same daily file: one separator line with the time, the
        /// method and the message, then a blank line.
        /// </summary>
        public static void WriteInfoLog(string method, string msg)
        {
            string logDir = AppDomain.CurrentDomain.BaseDirectory + "\\logs\\Updater";
            try
            {
                DirectoryInfo dir = Directory.CreateDirectory(logDir);
                if (!dir.Exists)
                {
                    dir.Create();
                }
                StreamWriter sw = new StreamWriter(logDir + @"\" + "升级程序" + DateTime.Now.ToString("yyyyMMdd") + ".log", true, System.Text.Encoding.GetEncoding("utf-8"));
                string dateStr = string.Format("================================{0}================================", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                sw.WriteLine(dateStr);
                sw.WriteLine(string.Format("执行方法: {0}", method));
                sw.WriteLine(string.Format("输出信息: {0}", msg));
                sw.WriteLine(string.Empty);
                sw.Flush();
                sw.Close();
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// 结束运行的程序
        /// </summary>
        /// <param name="procname">进程名</param>
        public static void KillProcessesByName(string procname)
        {
            // Matches by process name without extension. Every matching process is killed, and an
            // exception from Kill is not caught here.
            Process[] process = Process.GetProcessesByName(procname);
            if (process.Length != 0)
            {
                foreach (Process p in process)
                {
                    p.Kill();
                }
            }
        }

        /// <summary>
        /// Converts bytes to whole mebibytes by dividing by 1024 twice with integer truncation,
        /// e.g. 5242880 gives 5120 and then 5, while 1048575 gives 0.
        /// </summary>
        public static long ConvertBytes(long len)
        {
            long size = len;
            for (int i = 0; i < 2; i++)
            {
                size /= 1024;
            }
            return size;
        }
    }
}
