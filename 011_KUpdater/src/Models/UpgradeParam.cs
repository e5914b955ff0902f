using System;
using System.IO;
using System.Linq;

namespace K.Updater.Models
{
    public class UpgradeParam
    {
        public string UpgradeFileName { get; set; }
        public string UpgradeVersion { get; set; }
        public string MainFileName { get; set; }
        public UpgradeParam(string upgradeFileName, string upgradeVersion, string mainFileName)
        {
            this.UpgradeFileName = upgradeFileName;
            this.UpgradeVersion = upgradeVersion;
            this.MainFileName = mainFileName;

            string fullPath = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory);
            // With base directory C:\App\ and name pkg.zip this gives c:/app/pkg.zip. Only the
            // directory part is lowercased.
            this.UpgradeFileName = fullPath.Replace("\\", "/").ToLower() + this.UpgradeFileName;
        }

        public UpgradeParam()
        {
            MainFileName = "K.WindowShell.exe";
            HandleUpgradeFileName();
        }

        /// <summary>
        /// 最新升级文件
        /// </summary>
        private void HandleUpgradeFileName()
        {
            if (!string.IsNullOrEmpty(UpgradeFileName))
            {
                return;
            }
            var upgradeDir = Path.Combine(Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory), "db", "kpos", "upgrade");
            // If the folder is missing or holds no zip, UpgradeFileName and UpgradeVersion both
            // stay null.
            if (!Directory.Exists(upgradeDir))
            {
                return;
            }
            var files = Directory.GetFiles(upgradeDir, "*.zip", SearchOption.TopDirectoryOnly);
            if (files.Length == 0)
            {
                return;
            }
            //按照最后写入时间，降序排序，然后获取第一个。
            UpgradeFileName = files.OrderByDescending(d => File.GetLastWriteTime(d)).First();
            UpgradeFileName = UpgradeFileName.Replace("\\", "/").ToLower();
            var fileInfo = Path.GetFileNameWithoutExtension(Path.GetFileName(UpgradeFileName));
            var nameParts = fileInfo.Split(new char[] { '_' });
            if (string.IsNullOrEmpty(UpgradeVersion) && nameParts.Length > 0)
            {
                // For pos_2.5.1.zip the parts are pos and 2.5.1, so the version is 2.5.1. A name
                // without underscores yields the whole name.
                UpgradeVersion = nameParts.Last();
            }
        }
    }
}
