using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace KPos.Tests.Helpers
{
    /// <summary>
    /// Runs a console service as its users start it (mono X.exe, from a copy of its output folder)
    /// and drives it through its ini file and numbered request files.
    /// </summary>
    public sealed class ServiceRun : IDisposable
    {
        public string Dir { get; }
        readonly Process process;
        readonly string ini, prefix;

        public ServiceRun(string exeName, string iniName, string requestPrefix)
        {
            Dir = Path.Combine(Path.GetTempPath(), "kpos-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(Path.Combine(Dir, "Device"));
            string from = AppDomain.CurrentDomain.BaseDirectory;
            foreach (var f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(Dir, Path.GetFileName(f)));
            ini = Path.Combine(Dir, iniName);
            // The ini is there before the service starts, as in its installed folder: without it the
            // service's heartbeat and request loop both create it, and a late File.Create empties the
            // answer the other one has just written.
            File.WriteAllText(ini, "");
            prefix = requestPrefix;
            var psi = new ProcessStartInfo("mono", exeName)
            {
                WorkingDirectory = Dir,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            process = Process.Start(psi);
            process.OutputDataReceived += (s, e) => { };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
        }

        public string IniValue(string key) => Ini.Read(ini, "default", key);

        /// <summary>The caller's recipe: write request file n whole, raise request, wait for answer &gt; n.</summary>
        public bool Send(int n, string json, int timeoutMs = 30000)
        {
            string file = Path.Combine(Dir, "Device", prefix + n + ".txt");
            File.WriteAllText(file + ".tmp", json);
            File.Move(file + ".tmp", file);
            Ini.Write(ini, "default", "request", n.ToString());
            return WaitFor(() => int.TryParse(IniValue("answer"), out int a) && a > n, timeoutMs);
        }

        public string RequestFile(int n) => Path.Combine(Dir, "Device", prefix + n + ".txt");

        public static bool WaitFor(Func<bool> done, int timeoutMs)
        {
            var sw = Stopwatch.StartNew();
            while (sw.ElapsedMilliseconds < timeoutMs)
            {
                // A window list read off its UI thread may change under the reader: read it again.
                try { if (done()) return true; } catch (InvalidOperationException) { }
                Thread.Sleep(100);
            }
            return done();
        }

        public void Dispose()
        {
            try { if (!process.HasExited) process.Kill(); process.WaitForExit(5000); } catch { }
            try { Directory.Delete(Dir, true); } catch { }
        }
    }
}
