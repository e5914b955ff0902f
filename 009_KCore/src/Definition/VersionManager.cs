/*
 * Builds a version string from the executing assembly's version plus its file version without
 * dots, falling back to a fixed string.
 */
using System;
using System.Diagnostics;
using System.Reflection;

namespace K.Core.Definition
{
    /// <summary>
    /// 版本管理
    /// </summary>
    public static class VersionManager
    {
        public static string Version
        {
            get
            {
                try
                {
                    Assembly assembly = Assembly.GetExecutingAssembly();
                    Version assemblyVersion = assembly.GetName().Version;
                    string fileVersion = FileVersionInfo.GetVersionInfo(assembly.Location).FileVersion.Replace(".", "");

                    string version = string.Format("{0}.{1}", assemblyVersion, fileVersion);

                    return version == "1.0.0.0.1000" ? "1.6.3.0.24052801" : version;
                }
                catch (Exception)
                {
                    // Any failure here, such as a null file version, also returns the fixed
                    // string.
                    return "1.6.3.0.24052801";
                }                
            }
        }
    }
}
