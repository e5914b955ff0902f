/*
 * Wraps the Win32 profile functions so INI values can be read and written by section and key,
 * either for the path stored in m_FileName or for a path passed per call. The constructor creates
 * the file if needed and rewrites it with a leading blank line when it begins with a section
 * header, and WriteStringByFile does the same before writing. Reads fall back to their default
 * when the native call throws. readfile returns the raw text, and decrypto maps bytes one-to-one
 * with a fixed pattern.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;

namespace veltaren
{
    public class Km_IniFile
    {
        private string m_FileName;
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileInt(string lpAppName, string lpKeyName, int nDefault, string lpFileName);
        [DllImport("kernel32.dll")]
        private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, int nSize, string lpFileName);
        [DllImport("kernel32")]
        private static extern int WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFileName);

        public string FileName { get => m_FileName; set => m_FileName = value; }

        public Km_IniFile(string aFileName)
        {
            // Creates an empty file so the profile calls and the read below always have a file to
            // open.
            if (!File.Exists(aFileName))
            {
                FileStream fs = new FileStream(aFileName, FileMode.Create, FileAccess.ReadWrite);
                fs.Close();
            }
            m_FileName = aFileName;

            if (File.Exists(aFileName))
            {///解决ini文件打开不写第一行数据问题;
                StreamReader sr = new StreamReader(m_FileName, Encoding.Default);
                string sContent = sr.ReadToEnd();
                sr.Close();
                // The file is written back in place with "\r\n" in front. The new content is
                // longer than the old, so it covers every old byte even though OpenOrCreate does
                // not truncate. After the first run the file starts with a line break, so later
                // runs leave it unchanged.
                if (sContent.StartsWith("["))
                {
                    StreamWriter sw = new StreamWriter(new FileStream(m_FileName, FileMode.OpenOrCreate, FileAccess.ReadWrite), Encoding.Default);
                    sw.Write("\r\n" + sContent);
                    sw.Flush();
                    sw.Close();
                }
            }
        }
        /// <summary>
        /// 空参数构造函数(这个函数仅仅是为了调试方便使用)
        /// </summary>
        public Km_IniFile()
        { }

        /// <summary>
        /// 读INI文件，如果遇到一个错误，将用默认值代替
        /// </summary>
        /// <param name="section"></param>
        /// <param name="name"></param>
        /// <param name="def"></param>
        /// <param name="intValue"></param>
        /// <returns></returns>
        public int ReadInt(string section, string name, int def)
        {
            int retInt;
            try
            {
                // Missing keys do not throw, because the API returns def, so the catch only covers
                // failures of the native call itself, such as the library not loading.
                retInt = GetPrivateProfileInt(section, name, def, m_FileName);
            }
            catch (Exception)
            {
                return def;
            }
            //如果所取的值不是int的，则retInt会为0，不能分辨到底retInt值为0是正常取到的值还是取值错误。
            return retInt;
        }

        /// <summary>
        /// 从指定INI文件找指定键值，取到一个字符串
        /// </summary>
        /// <param name="section"></param>
        /// <param name="name"></param>
        /// <param name="def"></param>
        /// <param name="strValue"></param>
        /// <returns></returns>
        public string ReadString(string section, string name, string def = "")
        {
            // The native call copies at most 2048 characters including the terminator, so longer
            // values come back truncated.
            StringBuilder temp = new StringBuilder(2048);
            try
            {
                GetPrivateProfileString(section, name, def, temp, 2048, m_FileName);
            }
            catch (Exception)
            {
                return def;
            }
            return temp.ToString();
        }

        /// <summary>
        /// 写INI文件，键不存在则新增，存在时则更新
        /// </summary>
        /// <param name="section"></param>
        /// <param name="name"></param>
        /// <param name="Ival"></param>
        public void WriteInt(string section, string name, int Ival)
        {
            WritePrivateProfileString(section, name, Ival.ToString(), m_FileName);
        }
        /// <summary>
        /// 写INI文件，键不存在则新增，存在时则更新
        /// </summary>
        /// <param name="section"></param>
        /// <param name="name"></param>
        /// <param name="strVal"></param>
        public void WriteString(string section, string name, string strVal)
        {
            WritePrivateProfileString(section, name, strVal, m_FileName);
        }
        /// <summary>
        /// 删除ini文件下所有section
        /// </summary>
        public void DeleteSection(string section)
        {
            // A null key tells WritePrivateProfileString to remove the whole section with all its
            // keys.
            WritePrivateProfileString(section, null, null, m_FileName);
        }
        /// <summary>
        /// 删除ini文件下所有段落
        /// </summary>
        public void DeleteAllSection()
        {
            if (File.Exists(m_FileName))
            {
                // Finds section headers line by line. For example, "[Scale]" yields the name
                // Scale, which is passed to DeleteSection. The final call with all arguments null
                // makes the API flush its cached copy of the file.
                foreach (string line in File.ReadAllLines(m_FileName, Encoding.Default))
                {
                    string t = line.Trim();
                    if (t.StartsWith("[") && t.IndexOf(']') > 0)
                        DeleteSection(t.Substring(1, t.IndexOf(']') - 1).Trim());
                }
            }
            WritePrivateProfileString(null, null, null, m_FileName);
        }
        /// <summary>
        /// 新拷贝函数-半截子
        /// </summary>
        /// <param name="Section"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public string IniReadValue(string section, string name)
        {
            // Same as ReadString but with a 256-character buffer and an empty default.
            StringBuilder temp = new StringBuilder(256);
            try
            {
                GetPrivateProfileString(section, name, "", temp, 256, m_FileName);
            }
            catch (Exception)
            {
                return "";
            }
            return temp.ToString();
        }
        public void IniWriteValue(string section, string name, string value)
        {
            WritePrivateProfileString(section, name, value, m_FileName);
        }
        public string readfile()
        {
            string s = "";
            if (File.Exists(m_FileName))
            {
                // Reads in the ANSI code page, as the constructor reads and writes.
                using (StreamReader sr = new StreamReader(m_FileName, Encoding.Default))
                {
                    s = sr.ReadToEnd().ToString();
                }
            }
            return s;
        }
        public string decrypto(string strsource)
        {
            // Each byte b at an even index becomes (byte)(511 - b), which is 255 - b. At an odd
            // index it becomes (byte)(510 - b), which is 254 - b, except that 255 stays 255. For
            // example, byte 65 at index 0 gives 190. Applying the mapping again to those bytes
            // gives back the original bytes.
            byte[] ch = Encoding.Default.GetBytes(strsource);
            int[] a = { 255, 254 }; int i;
            for (int j = 0; j < ch.Length; j++)
            {
                i = a[1];  ///这是一子奇数
                if ((j % 2) == 0)
                {   ///这是一子偶数
                    i = a[0];
                }
                ch[j] = (byte)(256 + i - ch[j]);
            }
            return Encoding.Default.GetString(ch);
        }
        /// <summary>
        /// sesion获取信息返回字符串
        /// </summary>
        /// <param name="iniFile">文件不为空时为需要查询的文件路径 如果文件为空则查询当前运行的程序</param>
        /// <param name="section"></param>
        /// <param name="name"></param>
        /// <param name="def"></param>
        /// <returns></returns>
        public string ReadStringByFile(string iniFile, string section, string name, string def = "")
        {
            StringBuilder temp = new StringBuilder(2048);
            try
            {
                // Unlike ReadString, this reads from the given path and trims the result.
                GetPrivateProfileString(section, name, def, temp, 2048,iniFile);
            }
            catch (Exception)
            {
                return def;
            }
            return temp.ToString().Trim();
        }

        /// <summary>
        /// 向iniFile写入
        /// </summary>
        /// <param name="iniFile"></param>
        /// <param name="section"></param>
        /// <param name="name"></param>
        /// <param name="def"></param>
        public void WriteStringByFile(string iniFile, string section, string name, string def)
        {
            //解决ini文件打开不写第一行数据问题;
            if (File.Exists(iniFile))
            {
                StreamReader sr = new StreamReader(iniFile, Encoding.Default);
                string sContent = sr.ReadToEnd();
                sr.Close();
                // The blank line is prepended only when the file begins with exactly the section
                // being written, then the value is written through the API.
                if (sContent.StartsWith("[" + section + "]"))
                {
                    StreamWriter sw = new StreamWriter(new FileStream(iniFile, FileMode.OpenOrCreate, FileAccess.ReadWrite), Encoding.Default);
                    sw.Write("\r\n" + sContent);
                    sw.Flush();
                    sw.Close();
                }
            }
            WritePrivateProfileString(section, name, def, iniFile);
        }         
    }
}
