/*
 * Reads and writes settings in print.ini beside the executable through the Win32 private-profile
 * functions, and creates the file on first write. Program uses section "default" of this file as a
 * shared channel: keys such as request, answer and time carry job counters and a heartbeat. The
 * deletion helpers reuse Write with null arguments, which the Windows function treats as removal.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace PrintService
{
    public class IniHelper
    {
        /// <summary>
        /// Built once from the application base directory rather than the working directory, so
        /// every method reads the same file however the process is started.
        /// </summary>
        static string filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "print.ini");

        #region 声明读写INI文件的API函数
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName,
            string lpDefault, StringBuilder lpReturnedString, int nSize, string lpFileName);

        [DllImport("kernel32")]
        private static extern int WritePrivateProfileString(string lpApplicationName,
            string lpKeyName, string lpString, string lpFileName);
        #endregion

        /// <summary>
        /// 读取INI文件
        /// </summary>
        /// <param name="section">项目名称(如 [TypeName] )</param>
        /// <param name="key">键</param>
        /// <param name="def">默认值</param>
        /// <returns></returns>
        public static string Read(string section, string key, string def)
        {
            // The buffer holds 1024 characters including the terminating null, so longer values
            // come back cut off. A missing key or a missing file yields def.
            StringBuilder temp = new StringBuilder(1024);
            GetPrivateProfileString(section, key, def, temp, 1024, filePath);
            return temp.ToString();
        }

        /// <summary>
        /// Returns false, with msg in str, only when state is "1" and dt equals today's date. Every
        /// other case returns true with str empty. Because dt defaults to today, a file with
        /// state=1 and no dt key also returns false.
        /// </summary>
        public static bool ReadUpgradeState(out string str)
        {
            str = string.Empty;
            if (File.Exists(filePath))
            {
                string state = Read("default", "state", "0");
                string msg = Read("default", "msg", "");
                string dt = Read("default", "dt", DateTime.Now.ToString("yyyy-MM-dd") ?? "");

                if (state == "1" && dt == DateTime.Now.ToString("yyyy-MM-dd"))
                {
                    str = msg;
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
                return true;
        }

        /// <summary>
        /// 写入INI文件
        /// </summary>
        /// <param name="section">项目名称(如 [TypeName] )</param>
        /// <param name="key">键</param>
        /// <param name="value">值</param>
        /// <returns></returns>
        public static int Write(string section, string key, string value)
        {
            if (!File.Exists(filePath))
            {
                // The file is created empty and its handle is closed at once, so nothing holds it
                // open while WritePrivateProfileString writes.
                File.Create(filePath).Close();
            }
            // section=项目名称,key=键,val=值,filePath=路径
            return WritePrivateProfileString(section, key, value, filePath);
        }

        /// <summary>
        /// 删除ini文件下指定段落
        /// </summary>
        /// <param name="section"></param>
        /// <returns></returns>
        public static int DeleteSection(string section)
        {
            // A null key makes WritePrivateProfileString remove the whole section.
            return Write(section, null, null);
        }

        /// <summary>
        /// 删除ini文件下指定段落下的键
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static int DeleteKey(string section, string key)
        {
            // A null value makes WritePrivateProfileString remove just this key.
            return Write(section, key, null);
        }

        /// <summary>
        /// 删除INI文件
        /// </summary>
        public static void DeleteFile()
        {
            try
            {
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            }
            catch (Exception)
            {

            }

        }

        public static void WriteFlag(int flagvalue)
        {
            Write("default", "flag", flagvalue.ToString());
        }
        public static string ReadFlag()
        {
            string flag = "-1";
            // Returns "-1" when the flag key or the file is absent.
            flag = Read("default", "flag", flag);
            return flag;
        }
        //设置文件隐藏
        static void SetFileHide(string path)
        {
            File.SetAttributes(path, FileAttributes.Hidden);
        }
    }
}
