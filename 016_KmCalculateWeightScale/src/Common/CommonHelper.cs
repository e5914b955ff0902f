using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using Km_CalculateWeightScale.AIScale20;
using Newtonsoft.Json;

namespace Km_CalculateWeightScale.Common
{
    public static class CommonHelper
    {
        /// <summary>
        /// An extension on any object, using Json.NET default settings.
        /// </summary>
        public static string ConvertToJson(this object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        /// <summary>预估金额 = 售价 × 重量(数量)</summary>
        public static double GetMoney(LocalItemInfo item, double weight)
        {
            // No rounding: price 12.5 and weight 0.4 give 5.0.
            return item.SalePrice * weight;
        }

        /// <summary>结束以该程序文件名运行的进程</summary>
        public static void KillProcess(string exePath)
        {
            // Matches by file name only, so every process with that name is ended, whatever folder
            // it runs from. Failures such as an already exited process or denied access are
            // ignored.
            foreach (Process p in Process.GetProcessesByName(Path.GetFileNameWithoutExtension(exePath)))
            {
                try { p.Kill(); } catch { }
            }
        }
    }

    public static class ImageHelper
    {
        /// <summary>读图片到内存, leaving the file free to be deleted or replaced.</summary>
        public static Image GetImageFromFile(string path)
        {
            // A missing file gives null, not an exception.
            if (!File.Exists(path)) return null;
            // The bytes are read first and copied into a new Bitmap, so neither the file nor the
            // stream stays in use.
            using (MemoryStream ms = new MemoryStream(File.ReadAllBytes(path)))
            using (Image img = Image.FromStream(ms))
            {
                return new Bitmap(img);
            }
        }
    }

    public static class FileHelper
    {
        public static void DeleteFile(string path)
        {
            if (File.Exists(path)) File.Delete(path);
        }

        public static DirectoryInfo GetDir(string path)
        {
            return Directory.CreateDirectory(path);
        }
    }

    public static class ConvertHelper
    {
        public static bool ToBool(object value)
        {
            // Only "1" or "true" in any case, after trimming, is true; null, "0" or "yes" give
            // false.
            string s = value?.ToString().Trim() ?? "";
            return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        public static double ToDouble(object value)
        {
            double d;
            // Null or unparseable input gives 0; parsing follows the current culture.
            return double.TryParse(value?.ToString(), out d) ? d : 0;
        }

        public static double VarToFloat(object value, int digits)
        {
            // Halves round away from zero, so 2.5 with 0 digits gives 3, not 2.
            return Math.Round(ToDouble(value), digits, MidpointRounding.AwayFromZero);
        }
    }

    public static class MacHelper
    {
        /// <summary>第一块已连接网卡的 MAC</summary>
        public static string GetMac()
        {
            // Adapters that are up sort first, so a down adapter is returned only when none is up.
            // Loopback and addresses that are not 6 bytes are skipped; with none left the result
            // is "".
            NetworkInterface nic = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.GetPhysicalAddress().GetAddressBytes().Length == 6)
                .OrderByDescending(n => n.OperationalStatus == OperationalStatus.Up).FirstOrDefault();
            return nic == null ? "" : string.Join("-", nic.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")));
        }
    }

    public static class SpeechHelper
    {
        private static object voice;

        /// <summary>语音播报 through SAPI; nothing happens where SAPI is absent.</summary>
        public static void SpeakContent(string content)
        {
            try
            {
                // The voice is created once and reused; when the ProgID is not registered nothing
                // is cached and the next call looks again.
                if (voice == null)
                {
                    Type t = Type.GetTypeFromProgID("SAPI.SpVoice");
                    if (t == null) return;
                    voice = Activator.CreateInstance(t);
                }
                // Any exception from speaking is swallowed, so callers never see a speech failure.
                voice.GetType().InvokeMember("Speak", System.Reflection.BindingFlags.InvokeMethod, null, voice, new object[] { content, 1 });
            }
            catch { }
        }
    }
}
