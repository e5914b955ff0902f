/*
 * Reads and writes entries in a cashbox.ini file beside the executable through the Win32
 * private-profile API. Read copies a value into a 1024-character buffer and falls back to the
 * given default when the key is absent. Write creates an empty file first when none exists, and
 * the two delete helpers pass a null key or a null value to that same write. The flag and
 * upgrade-state helpers all work in the "default" section, which Program also uses for its request
 * and answer counters and its heartbeat.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace CashBoxService
{
    public class IniHelper
    {
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault,StringBuilder lpReturnedString, int nSize, string lpFileName);

        [DllImport("kernel32")]
        private static extern int WritePrivateProfileString(string lpApplicationName, string lpKeyName, string lpString, string lpFileName);

        /// <summary>
        /// Resolved once when the type initialises, so every method reads and writes the same file
        /// in the application base directory.
        /// </summary>
        private static string filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cashbox.ini");

        public static string Read(string section, string key, string def)
        {
            var stringBuilder = new StringBuilder(1024);

            // The buffer size and nSize agree at 1024, so the API truncates any longer value to
            // fit.
            GetPrivateProfileString(section, key, def, stringBuilder, 1024, filePath);
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Returns false, with the stored "msg" in str, only when "state" is "1" and "dt" equals
        /// today's date as yyyy-MM-dd. In every other case it returns true with str empty.
        /// </summary>
        public static bool ReadUpgradeState(out string str)
        {
            str = string.Empty;
            if (File.Exists(filePath))
            {
                //升级标识文件存在
                string state = Read("default", "state","0");
                string msg = Read("default", "msg", "");
                // The default is today's date, so a file with state "1" and no "dt" key counts as
                // dated today.
                string date = Read("default", "dt", DateTime.Now.ToString("yyyy-MM-dd") ?? "");
                if (state == "1" && date == DateTime.Now.ToString("yyyy-MM-dd"))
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
            {
                return true;
            }
            
        }

        /// <summary>
        /// 写入配置文件。
        /// </summary>
        /// <param name="section">要写入指定节。</param>
        /// <param name="key">节中的项目键。</param>
        /// <param name="value">项目值。</param>
        /// <returns>如果失败，返回-1，否则返回0。</returns>
        public static int Write(string section, string key, string value)
        {
            if (!File.Exists(filePath))
            {
                // The handle is closed straight away so that WritePrivateProfileString can open
                // the file itself.
                File.Create(filePath).Close();
            }
            // Passes the Win32 call's return value through unchanged.
            return WritePrivateProfileString(section,key,value,filePath);
        }
        /// <summary>
        /// 删除指定Section节点。
        /// </summary>
        /// <param name="section"></param>
        /// <returns></returns>
        public static int DeleteSection(string section)
        {
            // A null key makes WritePrivateProfileString remove the whole section.
            return Write(section, null, null);
        }

        /// <summary>
        /// 删除指定Key键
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
        /// 删除配置文件
        /// </summary>
        public static void DeleteFile()
        {
            try
            {
                // Any exception, such as the file being in use, is swallowed, and the file stays
                // in place.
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
        /// 将设备自检状态记录到配置文件供DLL使用
        /// </summary>
        /// <param name="flagvalue"></param>
        public static void WriteFlag(int flagvalue)
        {
            Write("default", "flag", flagvalue.ToString());
        }

        /// <summary>
        /// 读取设备自检结果
        /// </summary>
        /// <returns></returns>
        public static string ReadFlag()
        {
            string result="-1";
            // Gives "-1" when no flag has been written yet.
            result=Read("default", "flag", result);
            return result;
        }

        /// <summary>
        /// 隐藏配置文件
        /// </summary>
        /// <param name="path"></param>
        private static void SetFileHide(string path)
        {
            File.SetAttributes(path, FileAttributes.Hidden);
        }
    }  
}
