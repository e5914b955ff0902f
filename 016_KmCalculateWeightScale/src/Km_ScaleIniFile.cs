using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Km_CalculateWeightScale
{
    /// <summary>
    /// INI 文件读写 (Win32 profile API) for the file named at construction.
    /// </summary>
    public class Km_ScaleIniFile
    {
        private readonly string m_FileName;
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileInt(string lpAppName, string lpKeyName, int nDefault, string lpFileName);
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, int nSize, string lpFileName);
        [DllImport("kernel32")]
        private static extern int WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFileName);

        public Km_ScaleIniFile(string aFileName)
        {
            if (!File.Exists(aFileName))
            {
                File.Create(aFileName).Close();
            }
            m_FileName = aFileName;
        }

        public int ReadInt(string section, string name, int def)
        {
            try
            {
                return GetPrivateProfileInt(section, name, def, m_FileName);
            }
            catch (Exception)
            {
                return def;
            }
        }

        public string ReadString(string section, string name, string def)
        {
            StringBuilder vRetSb = new StringBuilder(2048);
            GetPrivateProfileString(section, name, def, vRetSb, 2048, m_FileName);
            return vRetSb.ToString();
        }

        public void WriteInt(string section, string name, int Ival)
        {
            WritePrivateProfileString(section, name, Ival.ToString(), m_FileName);
        }

        public void WriteString(string section, string name, string strVal)
        {
            WritePrivateProfileString(section, name, strVal, m_FileName);
        }
    }
}
