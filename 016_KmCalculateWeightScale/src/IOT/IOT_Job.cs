using System;
using System.IO;
using System.IO.Compression;
using System.Net;

namespace Km_CalculateWeightScale.IOT
{
    /// <summary>
    /// 物联网升级: no update server is named in this code base, so version and update queries answer
    /// false with the reason; DownSdk fetches DownUrl and unpacks it into DownDir.
    /// </summary>
    public class IOT_Job
    {
        private const string NoServer = "未配置升级服务器";

        /// <summary>
        /// No method of this class reads it.
        /// </summary>
        public static bool ForceUpdating { get; set; }

        public static bool GetVersionInfo(string version, out string url)
        {
            // On false, url holds the reason text, not an address.
            url = NoServer;
            return false;
        }

        public static IOTResponse GetScaelAIVersion()
        {
            return new IOTResponse { Result = false, Desc = NoServer };
        }

        public static bool UpdateOnline(IOTResponse response, out string msg)
        {
            msg = NoServer;
            return false;
        }

        public static bool DownSdk(Entity.SDKDownParm parm, out string msg)
        {
            msg = "";
            try
            {
                // A new GUID name keeps parallel downloads from writing to the same temp file.
                string zip = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".zip");
                using (WebClient wc = new WebClient())
                {
                    wc.DownloadFile(parm.DownUrl, zip);
                }
                Directory.CreateDirectory(parm.DownDir);
                using (ZipArchive archive = ZipFile.OpenRead(zip))
                {
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        string target = Path.Combine(parm.DownDir, entry.FullName);
                        // Zip entries whose names end in "/" are directories, with no data to
                        // extract.
                        if (entry.FullName.EndsWith("/")) { Directory.CreateDirectory(target); continue; }
                        Directory.CreateDirectory(Path.GetDirectoryName(target));
                        // Existing files are overwritten. On any exception false is returned with
                        // the message, and files already extracted stay in place.
                        entry.ExtractToFile(target, true);
                    }
                }
                File.Delete(zip);
                return true;
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                return false;
            }
        }
    }

    public class IOTResponse
    {
        public bool Result { get; set; }
        public string Desc { get; set; }
    }
}
