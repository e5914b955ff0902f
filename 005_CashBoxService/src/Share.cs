/*
 * Holds logging and two small utilities. WriteLog appends a framed entry with a timestamp, source,
 * method and optional exception to a daily file under logs\CashBox. It swallows any error, so
 * logging never interrupts the caller. KillProcessesByName ends every process with a given name,
 * and ConvertBytes divides a byte count by 1024 twice.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace CashBoxService
{
    public static class Share
    {
        //记录错误日志
        public static void WriteLog(string errorSource, string errorMethod, Exception e)
        {
            string path = AppDomain.CurrentDomain.BaseDirectory + @"\logs\CashBox";
            try
            {
                // CreateDirectory does nothing when the folder already exists, and it returns the
                // folder's info either way.
                DirectoryInfo folder = Directory.CreateDirectory(@path);
                if (!folder.Exists)
                {
                    folder.Create();
                }
                // One file per day, named with yyyyMMdd, opened in append mode.
                StreamWriter sw = new StreamWriter(path + @"\钱箱" + DateTime.Now.ToString("yyyyMMdd") + ".log", true, Encoding.GetEncoding("utf-8"));
                string errorHeader = string.Format("================================{0}================================", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                sw.WriteLine(string.Empty);
                sw.WriteLine(errorHeader);
                sw.WriteLine(string.Format("错 误 源: {0}", errorSource));
                sw.WriteLine(string.Format("错误方法: {0}", errorMethod));

                if (e != null)
                {
                    // The inner exception's message is appended straight after the outer one, with
                    // no separator.
                    sw.WriteLine(string.Format("错误消息: {0}", e.Message + (e.InnerException == null ? "" : e.InnerException.Message)));
                    sw.WriteLine(string.Format("调用堆栈: {0}", e.StackTrace));
                }

                sw.WriteLine(errorHeader);
                sw.WriteLine(string.Empty);

                sw.Flush();
                sw.Close();
            }
            catch (Exception)
            {
            }
        }

        public static void KillProcessesByName(string procname)
        {
            Process[] processesByName = Process.GetProcessesByName(procname);
            if (processesByName.Length > 0)
            {
                for (int i = 0; i < processesByName.Length; i++)
                {
                    Process process = processesByName[i];
                    // Kill can throw, for example when access is denied or the process has already
                    // exited, and nothing here catches it.
                    process.Kill();
                }
            }
        }

        public static long ConvertBytes(long len)
        {
            long result = len;
            // Integer division twice, which turns bytes into whole MiB. For example, 5,000,000
            // gives 4882, then 4.
            for (int i = 0; i < 2; i++)
            {
                result /= 1024L;
            }
            return result;
        }

    }
}
