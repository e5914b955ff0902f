using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace midevel
{
    /// <summary>
    /// MideVel.ini and the [sql_env] base file, read and written through the kernel32 profile
    /// calls, in the shape of veltaren.Km_IniFile (015). Key names are not case-sensitive.
    /// </summary>
    public class MideVelIniFile
    {
        private readonly string m_FileName;
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, int nSize, string lpFileName);
        [DllImport("kernel32")]
        private static extern int WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFileName);

        public MideVelIniFile(string aFileName)
        {
            m_FileName = aFileName;
        }

        /// <summary>Value of the key, or def when the file or the key is missing.</summary>
        public string ReadString(string section, string key, string def)
        {
            if (string.IsNullOrEmpty(m_FileName) || !File.Exists(m_FileName)) { return def; }
            const string missing = "\u0001";
            StringBuilder sb = new StringBuilder(65535);
            GetPrivateProfileString(section, key, missing, sb, sb.Capacity, m_FileName);
            return sb.ToString() == missing ? def : sb.ToString();
        }

        public bool WriteString(string section, string key, string value)
        {
            return WritePrivateProfileString(section, key, value, m_FileName) != 0;
        }

        public void IniWriteValue(string section, string key, string value)
        {
            WriteString(section, key, value);
        }
    }
}
