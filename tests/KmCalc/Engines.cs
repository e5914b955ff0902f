using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace KPos.Tests.KmCalc
{
    /// <summary>Files a till folder needs for AI recognition: items and the engine programs.</summary>
    static class Engines
    {
        /// <summary>
        /// BAR is what the engine reports as the product code. SettingTests expects "33", Lemon's
        /// BAR, after teaching the third item.
        /// </summary>
        public static readonly object[] Items =
        {
            new { ItemNo = "1001", ItemSubno = "2001", ItemName = "Apple", SalePrice = 12.8, ItemType = 0, UnitName = "kg", BAR = 31 },
            new { ItemNo = "1002", ItemSubno = "2002", ItemName = "Pear", SalePrice = 9.9, ItemType = 0, UnitName = "kg", BAR = 32 },
            new { ItemNo = "1003", ItemSubno = "2003", ItemName = "Lemon", SalePrice = 15.5, ItemType = 0, UnitName = "kg", BAR = 33 },
        };

        /// <summary>kmjxc.ini, ERPItems.json and the engine stand-in placed as SF's and OS's programs.</summary>
        public static void Prepare(string dir)
        {
            File.WriteAllText(Path.Combine(dir, "ERPItems.json"), JsonConvert.SerializeObject(Items));
            string bin = System.AppDomain.CurrentDomain.BaseDirectory;
            foreach (var place in new Dictionary<string, string> { { "ScaleAIFileSF", "SFScalePlugin.exe" }, { "ScaleAIFileOS", "OSAI_Service_gRPC.exe" } })
            {
                Directory.CreateDirectory(Path.Combine(dir, place.Key));
                // File.Copy throws if the target exists, so Prepare needs a fresh folder.
                File.Copy(Path.Combine(bin, "KmAiEngine.exe"), Path.Combine(dir, place.Key, place.Value));
                File.Copy(Path.Combine(bin, "Newtonsoft.Json.dll"), Path.Combine(dir, place.Key, "Newtonsoft.Json.dll"));
            }
        }

        /// <summary>
        /// The AI section follows SerialIni, so the AI scale weighs through the CL5000 on COM5.
        /// </summary>
        public static string Ini(string engine) => WeighTests.SerialIni + "[AIScale]\nproductcode=" + engine + "\nWeigthToMatch=0.02\nmatchingstable=1\nSFExitSDK=1\n";
    }
}
