using System;
using System.IO;
using System.Xml;
using K.Core.Tools;

namespace K.WindowShell
{
    /// <summary>
    /// 配置文件：pos.ini [default] 保存运行参数（与升级程序共用），K.WindowShell.exe.config 为程序配置
    /// </summary>
    public static class ConfigHelper
    {
        /// <summary>
        /// pos.ini，升级程序在同一节读写 Theme 与 UpgradingFlag
        /// </summary>
        public static string newExeConfigFilePath = AppDomain.CurrentDomain.BaseDirectory + "pos.ini";

        /// <summary>
        /// 程序配置文件
        /// </summary>
        public static string exeConfigFilePath = AppDomain.CurrentDomain.BaseDirectory + "K.WindowShell.exe.config";

        /// <summary>
        /// 程序配置的备份，用于重置 exe.config
        /// </summary>
        public static string appConfigFilePath = AppDomain.CurrentDomain.BaseDirectory + "app.config";

        /// <summary>
        /// 随程序发布的干净配置，用于恢复 app.config
        /// </summary>
        public static string initConfigFilePath = AppDomain.CurrentDomain.BaseDirectory + "init.config";

        public static string ReadValue(string key)
        {
            // Only the file name is passed; finding the file is left to IniHelper.
            return IniHelper.Read("default", key, "", Path.GetFileName(newExeConfigFilePath));
        }

        public static void WriteValue(string key, string value)
        {
            IniHelper.Write("default", key, value, Path.GetFileName(newExeConfigFilePath));
        }

        public static void CopyConfigFile(string sourceFile, string destFile)
        {
            // Overwrites destFile if it already exists.
            File.Copy(sourceFile, destFile, true);
        }

        /// <summary>
        /// 用 app.config 重置 exe.config
        /// </summary>
        public static void ResetConfigFile()
        {
            CopyConfigFile(appConfigFilePath, exeConfigFilePath);
        }

        /// <summary>
        /// exe.config 可用（是含 appSettings 的配置文件）时为 true
        /// </summary>
        public static bool ExeConfig_IsValid()
        {
            try
            {
                // With a null resolver, external DTDs and entities are not fetched while loading.
                var doc = new XmlDocument { XmlResolver = null };
                doc.Load(exeConfigFilePath);
                // Well-formed XML without configuration/appSettings still counts as invalid.
                return doc.SelectSingleNode("configuration/appSettings") != null;
            }
            catch (Exception)
            {
                // A missing, locked or malformed file gives false instead of throwing.
                return false;
            }
        }
    }
}
