// Stand-in for Lib_Common.Logger (outside library): appends timestamped lines to
// <StartupPath>\<LogPath>\yyyyMMdd.log.
using System;
using System.IO;
using System.Windows.Forms;

namespace Lib_Common
{
    public static class Logger
    {
        private static readonly object sync = new object();
        public static string LogPath { get; set; } = "Log";

        public static void Info(string msg) { Write("INFO", msg); }
        public static void Error(string msg) { Write("ERROR", msg); }

        private static void Write(string level, string msg)
        {
            try
            {
                lock (sync)
                {
                    string dir = Path.Combine(Application.StartupPath, LogPath ?? "Log");
                    Directory.CreateDirectory(dir);
                    File.AppendAllText(Path.Combine(dir, DateTime.Now.ToString("yyyyMMdd") + ".log"),
                        DateTime.Now.ToString("HH:mm:ss.fff") + " [" + level + "] " + msg + Environment.NewLine);
                }
            }
            catch { }
        }
    }
}
