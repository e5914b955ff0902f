/*
 * Reads and writes keys in display.ini, found in the application base directory, through the Win32
 * GetPrivateProfileString and WritePrivateProfileString calls. Every method is static and uses the
 * same file path. Deleting a key or a section is done by writing null through Write.
 * ReadUpgradeState and the flag helpers read and write keys in the "default" section.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace CustomerDisplayService
{
    public class IniHelper
    {
        /// <summary>
        /// The path is fixed once, when the type is first initialized.
        /// </summary>
        static string filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "display.ini");

        /// <summary>
        /// 声明INI文件的读操作函数 GetPrivateProfileString()
        /// </summary>
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, int nSize, string lpFileName);

        /// <summary>
        /// 声明INI文件的写操作函数 WritePrivateProfileString()
        /// </summary>
        [DllImport("kernel32")]
        private static extern int WritePrivateProfileString(string lpApplicationName, string lpKeyName, string lpString, string lpFileName);



        /// <summary>
        /// 读特定数据
        /// </summary>
        public static string Read(string section, string key, string def)
        {
            // The buffer holds 1024 characters, and the API truncates longer values to fit. A
            // missing key or a missing file yields def.
            StringBuilder temp = new StringBuilder(1024);
            GetPrivateProfileString(section, key, def, temp, 1024, filePath);
            return temp.ToString();
        }


        /// <summary>
        /// 读取升级状态
        /// </summary>
        /// <returns></returns>
        public static bool ReadUpgradeState(out string str)
        {
            str = string.Empty;
            if (File.Exists(filePath))
            {
                var state = Read("default", "state", "0");
                var msg = Read("default", "msg", "");
                // When dt is missing, its default is today's date, so only state and the date
                // stored in the file decide the result.
                var dt = Read("default", "dt", (DateTime.Now.ToString("yyyy-MM-dd")) ?? "");
                // Returns false and gives back msg only when state is "1" and dt equals today's
                // date in yyyy-MM-dd form. For example, state=1 with yesterday's dt returns true.
                // A missing file also returns true.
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

            return true;
        }

        /// <summary>
        ///  写数据到配置文件
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns>WritePrivateProfileString 的返回值</returns>
        public static int Write(string section, string key, string value)
        {

            // An empty file is created first, and its stream is disposed at once so that no handle
            // stays open while the API writes.
            if (!File.Exists(filePath))
            {
                File.Create(filePath).Dispose();
            }
            // The Win32 call returns nonzero on success and zero on failure.
            return WritePrivateProfileString(section, key, value, filePath);
        }

        /// <summary>
        /// 删除节
        /// </summary>
        public static int DeleteSection(string section)
        {
            // A null key makes WritePrivateProfileString remove the whole section.
            return Write(section, null, null);
        }

        /// <summary>
        /// 删除Key
        /// </summary>
        public static int DeleteKey(string section, string key)
        {
            // A null value makes WritePrivateProfileString remove only this key.
            return Write(section, key, null);
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        public static void DeleteFile()
        {
            // A failure to delete, such as a file locked by another process, is ignored.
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

        /// <summary>
        /// 写标记
        /// </summary>
        /// <param name="flagvalue"></param>
        public static void WriteFlag(int flagvalue)
        {
            Write("default", "flag", flagvalue.ToString());
        }

        /// <summary>
        /// 读取
        /// </summary>
        /// <returns></returns>
        public static string ReadFlag()
        {
            // When the flag key or the file is missing, "-1" is returned.
            string flag = "-1";
            flag = Read("default", "flag", flag);
            return flag;
        }

        private static void SetFileHide(string path)
        {
            File.SetAttributes(path, FileAttributes.Hidden);
        }
    }
}
