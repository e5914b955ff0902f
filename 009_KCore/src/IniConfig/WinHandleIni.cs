using System.Runtime.InteropServices;
using System.Text;

namespace K.Core.IniConfig
{
    /// <summary>
    /// Windows ini file calls used by IniCardConfig (the same kernel32 calls IniHelper declares).
    /// </summary>
    public static class WinHandleIni
    {
        [DllImport("kernel32")]
        public static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, int nSize, string lpFileName);

        [DllImport("kernel32")]
        public static extern int WritePrivateProfileString(string lpApplicationName, string lpKeyName, string lpString, string lpFileName);
    }
}
