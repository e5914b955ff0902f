using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace veltaren
{
    /// <summary>
    /// 升级包解压
    /// </summary>
    public static class ZipHelper
    {
        /// <summary>
        /// 解压 zip 到 dir，覆盖已有文件（xmlName 为更新说明所在目录，仅记录日志）
        /// </summary>
        public static bool UpFileApi(string zip, string dir, string xmlName)
        {
            // Any error, a missing zip included, is logged and reported as false instead of
            // thrown.
            try
            {
                if (!Directory.Exists(dir))
                    Directory.CreateDirectory(dir);
                // No confirm delegate with Overwrite.Always replaces files silently; null filters
                // take every entry, and true restores the archive's file times.
                new FastZip().ExtractZip(zip, dir, FastZip.Overwrite.Always, null, null, null, true);
                Km_Log.WriteLog("UpFileApi " + zip + " -> " + dir + " (" + xmlName + ")");
                return true;
            }
            catch (Exception ex)
            {
                Km_Log.WriteLog("UpFileApi ERROR:" + ex.Message);
                return false;
            }
        }
    }
}
