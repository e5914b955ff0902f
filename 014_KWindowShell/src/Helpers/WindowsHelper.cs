using System;

namespace K.WindowShell
{
    public static class WindowsHelper
    {
        /// <summary>
        /// Windows XP / Server 2003（版本 5.x）
        /// </summary>
        public static bool IsWindowsXP()
        {
            return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major == 5;
        }
    }
}
