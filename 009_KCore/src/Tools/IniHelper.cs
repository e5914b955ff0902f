/*
 * Reads and writes INI files through the Win32 profile functions. By default it works on sys.ini
 * in the application base directory; overloads take another file name there, and a separate hidden
 * password.ini holds a status, id and password. Write(state, msg) stores state, msg and today's
 * date in the default section, and ReadUpgradeState reads those three keys back to decide whether
 * to report the stored message. Deleting a section or key goes through Write with null arguments.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace K.Core.Tools
{
    /// <summary>
    /// sys.ini文件操作
    /// </summary>
    public class IniHelper
    {
        /// <summary>读ini文件</summary>
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, int nSize, string lpFileName);
        /// <summary>
        /// Returns nonzero on success; the Write overloads pass this value straight back to their
        /// callers.
        /// </summary>
        [DllImport("kernel32")]
        private static extern int WritePrivateProfileString(string lpApplicationName, string lpKeyName, string lpString, string lpFileName);

        /// <summary>
        /// Both paths are fixed once, when the type initializes, from the base directory rather
        /// than the working directory.
        /// </summary>
        private static string passwordPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "password.ini");
        private static string filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sys.ini");
        /// <summary>
        /// 读取ini文件
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="def"></param>
        /// <returns></returns>
        public static string Read(string section, string key, string def)
        {
            StringBuilder temp = new StringBuilder(1024);
            // Values longer than the 1023 characters the buffer can hold are cut off; a missing
            // key or file yields def.
            GetPrivateProfileString(section, key, def, temp, 1024, filePath);
            return temp.ToString();
        }
        public static string Read(string section, string key, string def, string fileName)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
            StringBuilder temp = new StringBuilder(1024);
            GetPrivateProfileString(section, key, def, temp, 1024, path);
            return temp.ToString();
        }
        public static bool ReadUpgradeState(out string str)
        {
            str = string.Empty;
            if (File.Exists(filePath))
            {
                string state = Read("default", "state", "0");
                string msg = Read("default", "msg", "");
                // The default date is today, so a file with state 1 but no dt entry still counts
                // as current.
                string oldDt = Read("default", "dt", DateTime.Now.ToString("yyyy-MM-dd"));
                // Returns false with msg only when state is 1 and the stored date is today. State
                // 1 from an earlier day, or any other state, returns true with an empty str.
                if (state == "1")
                {
                    if (oldDt == DateTime.Now.ToString("yyyy-MM-dd"))
                    {
                        str = msg;
                        return false;
                    }
                }
                return true;
            }
            return true;
        }

        public static int Write(string section, string key, string value)
        {
            // The empty using block creates the file and closes its handle at once, so the profile
            // API can open it.
            if (!File.Exists(filePath))
            {
                using (var fileStream = File.Create(filePath))
                {
                }
            }
            return WritePrivateProfileString(section, key, value, filePath);
        }
        public static int Write(string section, string key, string value, string fileName)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
            if (!File.Exists(path))
            {
                using (var fileStream = File.Create(path))
                {
                }
            }
            return WritePrivateProfileString(section, key, value, path);
        }

        public static int DeleteSection(string section)
        {
            // A null key makes WritePrivateProfileString remove the whole section; the null value
            // passed in DeleteKey removes just that key.
            return Write(section, null, null);
        }

        public static int DeleteKey(string section, string key)
        {
            return Write(section, key, null);
        }

        public static void DeleteFile()
        {
            // Errors such as a locked file are swallowed, and the file stays in place.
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


        public static void Write(string state, string msg)
        {
            Write("default", "state", state);
            Write("default", "msg", msg);
            Write("default", "dt", DateTime.Now.ToString("yyyy-MM-dd"));
        }


        /// <summary>
        /// 设置文件属性为隐藏
        /// </summary>
        /// <param name="path"></param>
        private static void SetFileHide(string path)
        {
            // SetAttributes replaces every existing attribute with Hidden alone.
            File.SetAttributes(path, FileAttributes.Hidden);
        }
        private static int Write_PasswordFile(string section, string key, string value)
        {
            return WritePrivateProfileString(section, key, value, passwordPath);
        }
        public static void Write_Password(string status, string id = null, string password = null)
        {
            if (!File.Exists(passwordPath))
            {
                //不存在则创建
                using (File.Create(passwordPath))
                {
                }
                //设置文件属性为隐藏
                SetFileHide(passwordPath);
            }
            Write_PasswordFile("default", "status", status);
            // A null or empty id or password is skipped, so the value stored earlier remains.
            if (!string.IsNullOrEmpty(id))
            {
                Write_PasswordFile("default", "id", id);
            }
            if (!string.IsNullOrEmpty(password))
            {
                Write_PasswordFile("default", "password", password);
            }
        }
        public static string Read_Password(string section, string key, string def)
        {
            StringBuilder temp = new StringBuilder(1024);
            GetPrivateProfileString(section, key, def, temp, 1024, passwordPath);
            return temp.ToString();
        }
    }
}
