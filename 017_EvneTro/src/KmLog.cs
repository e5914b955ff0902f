/*
 * Appends timestamped lines to a per-day GB2312 log under SysDir\fendarel_log, first pruning large
 * or old files; any I/O exception is swallowed.
 */
using System;
using System.Text;
using System.IO;

namespace EvneTro
{
    //日志改为静态方法供其他程序使用
    public static class KmLog
    {
        /// <summary>
        /// Text of the last exception caught while logging; later successful writes do not clear
        /// it.
        /// </summary>
        public static string Message;
        //写日志方法
        public static void WriteLog(string str, string errorMethod = "", Exception ex = null)
        {
            string path = FendaRelCommon.KCFun.KCParm.SysDir + @"\fendarel_log";
            try
            {
                // Pruning runs before every write, so the current day's file is also deleted and
                // restarted once it grows past the size limit.
                DeleteFiles(path);
                DirectoryInfo info = Directory.CreateDirectory(path);
                if (info.Exists == false)
                {
                    info.Create();
                }
                StreamWriter sw = new StreamWriter(path + string.Format(@"\读卡{0}.log", DateTime.Now.ToString("yyyyMMdd")), true, System.Text.Encoding.GetEncoding("gb2312"));
                str = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff   ") + str + errorMethod;

                sw.WriteLine(str);
                sw.Flush();
                sw.Close();
            }
            catch (Exception ex1)
            {
                Message = ex1.Message;
            }

        }
        private static void DeleteFiles(string filePath)
        {
            DirectoryInfo p_Dir = Directory.CreateDirectory(filePath);

            if (p_Dir.Exists)
            {
                foreach (FileInfo file in p_Dir.GetFiles())
                {
                    // Integer division truncates: a 1.9 MiB file gives 1 and is kept, while a 2
                    // MiB file gives 2 and is deleted.
                    if ((file.Length / 1024 / 1024) > 1)
                    {
                        file.Delete();
                    }
                    if (file.CreationTime < DateTime.Now.AddDays(-15))
                    {
                        file.Delete();
                    }
                }
            }
        }
    }
}
