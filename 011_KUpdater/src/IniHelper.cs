/*
 * Reads and writes INI keys through the Win32 GetPrivateProfileString and
 * WritePrivateProfileString functions. Read, Write and the delete helpers work on sys.ini in the
 * application base directory, a name that FileCopyClass excludes from the update copy. ReadValue
 * and WriteValue instead take a file name, which is resolved against the same directory.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace K.Updater
{
    public class IniHelper
    {
        /// <summary>
        /// Set once at type initialization, so every helper without a file name targets the same
        /// sys.ini.
        /// </summary>
        static string filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sys.ini");

        //声明读写INI文件的API函数
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, int nSize, string lpFileName);


        [DllImport("kernel32")]
        private static extern int WritePrivateProfileString(string lpApplicationName, string lpKeyName, string lpString, string lpFileName);



        /// 读取ini文件
        public static string Read(string section, string key, string def)
        {
            // The 1024-character buffer caps each value, so longer values come back truncated; a
            // missing key or file yields def.
            StringBuilder buffer = new StringBuilder(1024);
            GetPrivateProfileString(section, key, def, buffer, 1024, filePath);
            return buffer.ToString();
        }
        /// <summary>
        /// 写INI文件 
        /// </summary>
        /// <param name="section">节</param>
        /// <param name="key">键</param>
        /// <param name="value">值</param>
        /// <returns></returns>
        public static int Write(string section, string key, string value)
        {
            try
            {
                // An empty sys.ini is created first if it is absent, and the using block closes
                // its handle before the Win32 write opens the file.
                if (!File.Exists(filePath))
                {
                    using (File.Create(filePath))
                    {
                    }
                }
                // Returns nonzero on success and zero on failure; any exception also maps to 0.
                return WritePrivateProfileString(section, key, value, filePath);
            }
            catch (Exception )
            {
                return 0;
            }

        }

        /// <summary>
        /// 写INI文件，传递节点
        /// </summary>
        /// <param name="section"></param>
        /// <returns></returns>
        public static int DeleteSection(string section)
        {
            // A null key makes WritePrivateProfileString delete the whole section.
            return Write(section, null, null);
        }

        /// <summary>
        /// 写INI文件，删除
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static int DeleteKey(string section, string key)
        {
            // A null value deletes only this key and leaves the rest of the section.
            return Write(section, key, null);
        }

        /// <summary>
        /// 写INI文件，插入
        /// </summary>
        /// <param name="state"></param>
        /// <param name="msg"></param>
        public static void Write(string state, string msg)
        {
            // Records a status in section default as three keys, with dt holding the current date
            // as yyyy-MM-dd.
            Write("default", "state", state);
            Write("default", "msg", msg);
            Write("default", "dt", System.DateTime.Now.ToString("yyyy-MM-dd"));
        }


        /// <summary>
        /// 读取字符串 
        /// </summary>
        /// <param name="section">节</param>
        /// <param name="key">键</param>
        /// <param name="def"></param>
        /// <param name="fileName">文件名</param>
        /// <returns></returns>
        public static string ReadValue(string section, string key, string def, string fileName)
        {
            // Path.Combine returns fileName unchanged when it is already rooted, so absolute paths
            // work as well.
            string strFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
            var sb = new StringBuilder(1024);
            GetPrivateProfileString(section, key, def, sb, 1024, strFileName);
            return sb.ToString();
        }


        /// <summary>
        /// 写字符串 
        /// </summary>
        /// <param name="section">节</param>
        /// <param name="key">键</param>
        /// <param name="value">值</param>
        /// <param name="fileName">文件名</param>
        /// <returns></returns>
        public static int WriteValue(string section, string key, string value, string fileName)
        {
            int returnValue = 1;
            try
            {
                string strFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
                // Unlike Write, a missing file is not created: nothing is written and the initial
                // 1 is returned; an exception gives -1.
                if (File.Exists(strFileName))
                    returnValue = WritePrivateProfileString(section, key, value, strFileName);
            }
            catch (Exception)
            {
                returnValue = -1;
            }
            return returnValue;
        }
    }
}
