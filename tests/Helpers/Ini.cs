using System.Runtime.InteropServices;
using System.Text;

namespace KPos.Tests.Helpers
{
    /// <summary>Reads and writes ini files through the same kernel32 calls the services use.</summary>
    public static class Ini
    {
        [DllImport("kernel32")]
        static extern int GetPrivateProfileString(string app, string key, string def, StringBuilder buf, int size, string file);
        [DllImport("kernel32")]
        static extern int WritePrivateProfileString(string app, string key, string value, string file);

        /// <summary>
        /// Def comes back when the key, the section or the file is missing.
        /// </summary>
        public static string Read(string file, string section, string key, string def = "")
        {
            // Longer values are cut to fit the 1024-character buffer, terminator included.
            var sb = new StringBuilder(1024);
            GetPrivateProfileString(section, key, def, sb, 1024, file);
            return sb.ToString();
        }

        public static void Write(string file, string section, string key, string value) =>
            WritePrivateProfileString(section, key, value, file);
    }
}
