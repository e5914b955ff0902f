/*
 * Static helpers: a daily log writer, a process killer that works by name, and a byte-to-megabyte
 * converter.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace PrintService
{
    public static class Share
    {
        /// <summary>
        /// Appends one block to a per-day file under logs\Print: a timestamped separator, the
        /// source and method, and, when e is set, its message, inner message and stack trace. Any
        /// failure while logging is swallowed.
        /// </summary>
        public static void WriteLog(string errorSource, string errorMethod, Exception e = null)
        {
            string path = AppDomain.CurrentDomain.BaseDirectory + "\\logs\\Print";

            try
            {
                // CreateDirectory returns the existing directory unchanged if it is already there.
                DirectoryInfo dir = Directory.CreateDirectory(path);
                if (!dir.Exists)
                {
                    dir.Create();
                }
                //打开文件
                StreamWriter writer = new StreamWriter(path + "\\打印" + DateTime.Now.ToString("yyyyMMdd") + ".log", true, Encoding.GetEncoding("utf-8"));
                string seprator = string.Format("================================{0}================================", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                writer.WriteLine(string.Empty);
                writer.WriteLine(seprator);

                //写入错误信息
                writer.WriteLine(string.Format("错 误 源: {0}", errorSource));
                writer.WriteLine(string.Format("错误方法: {0}", errorMethod));
                if (e != null)
                {
                    writer.WriteLine(string.Format("错误消息: {0}", e.Message + (e.InnerException == null ? "" : e.InnerException.Message)));
                    writer.WriteLine(string.Format("调用堆栈: {0}", e.StackTrace));
                }
                writer.WriteLine(seprator);
                writer.WriteLine(string.Empty);

                //关闭文件
                writer.Flush();
                writer.Close();

            }
            catch (Exception)
            {
                //写入日志文件报错
            }
        }

        /// <summary>
        /// Kills every process whose name matches procname, given without the .exe extension. An
        /// exception from Kill stops the loop and reaches the caller.
        /// </summary>
        public static void KillProcessesByName(string procname)
        {
            Process[] nProcess = Process.GetProcessesByName(procname);

            //结束进程
            if (nProcess.Length > 0)
            {
                foreach (Process nProcKilled in nProcess)
                {
                    nProcKilled.Kill();
                }
            }
        }

        public static long ConvertBytes(long len)
        {
            // Divides by 1024 twice using integer division, so 3,145,728 bytes gives 3 and
            // 1,048,575 bytes gives 0.
            long result = len;
            for (int k = 0; k < 2; k++)
            {
                result /= 1024; //of a kb
            }
            return result;
        }
    }
}
