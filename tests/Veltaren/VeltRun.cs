using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using Newtonsoft.Json;

namespace KPos.Tests.Veltaren
{
    /// <summary>
    /// One veltaren run: a copy of the test output folder with balance.ini, the back-office
    /// stand-in (stubs/backoffice) on a free port, and a child process "veltaren_ui.exe" (a tiny
    /// entry assembly emitted here that calls Ui.Main) which opens veltaren's main window in-process
    /// under the DISPLAY the tests run with (or an Xvfb of its own when there is none). The child has its own process name, so veltaren's
    /// CheckOneTool (which kills processes of its own name) touches nothing else.
    /// </summary>
    public sealed class VeltRun : IDisposable
    {
        public string Dir { get; }
        public int Port { get; private set; }
        public string Url => "http://127.0.0.1:" + Port;
        readonly List<Process> procs = new List<Process>();

        public static readonly string Items = JsonConvert.SerializeObject(new
        {
            merchant = "m1",
            branches = new Dictionary<string, object[]>
            {
                ["01"] = new object[]
                {
                    new { item_no = "1001", item_subno = "1001", item_name = "苹果", sale_price = "12.5", item_clsno = "0101", item_clsname = "水果", sup_no = "S01", flag2 = "Z", valid_days = "3" },
                    new { item_no = "1002", item_subno = "1002", item_name = "香蕉", sale_price = "6.8", item_clsno = "0102", item_clsname = "水果", sup_no = "S02", flag2 = "Z", valid_days = "3" },
                    new { item_no = "2001", item_subno = "2001", item_name = "面包", sale_price = "5", item_clsno = "0201", item_clsname = "烘焙", sup_no = "S01", flag2 = "J", valid_days = "2" },
                }
            },
            classes = new[] { new { item_clsno = "01", item_clsname = "水果", ParentId = "" }, new { item_clsno = "02", item_clsname = "烘焙", ParentId = "" } },
            suppliers = new[] { new { supcust_no = "S01", sup_name = "果园" }, new { supcust_no = "S02", sup_name = "蕉园" } },
        });

        public VeltRun(string ini, string data = null)
        {
            // A unique temp folder per run keeps concurrent runs from sharing files.
            Dir = Path.Combine(Path.GetTempPath(), "velt-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(Dir);
            // The child runs from this copy, next to veltaren's assemblies, and reads balance.ini
            // and data.json from it.
            foreach (var f in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
                File.Copy(f, Path.Combine(Dir, Path.GetFileName(f)));
            // UTF-8 without a BOM, so the first JSON character is the opening brace.
            File.WriteAllText(Path.Combine(Dir, "data.json"), data ?? Items, new UTF8Encoding(false));
            var bo = Start("python3", Quote(Path.Combine(RepoDir, "stubs", "backoffice", "backoffice.py")) + " data.json port.txt");
            string portFile = Path.Combine(Dir, "port.txt");
            var sw = Stopwatch.StartNew();
            while (!(File.Exists(portFile) && File.ReadAllText(portFile).Length > 0) && sw.ElapsedMilliseconds < 15000) System.Threading.Thread.Sleep(100);
            Port = int.Parse(File.ReadAllText(portFile));
            // balance.ini gets CRLF line ends and no BOM; {url} becomes the backoffice.py address.
            File.WriteAllText(Path.Combine(Dir, "balance.ini"), ini.Replace("{url}", Url).Replace("\n", "\r\n"), new UTF8Encoding(false));
            EmitDriver();
            // display is still null for processes started above, so they keep the runner's own
            // DISPLAY.
            display = Environment.GetEnvironmentVariable("DISPLAY");
            if (string.IsNullOrEmpty(display))
            {
                // No X server given (the runner was not started under xvfb-run): start one on a free display.
                var x = Start("Xvfb", "-displayfd 1 -screen 0 1280x900x24 -nolisten tcp", true);
                display = ":" + x.StandardOutput.ReadLine();
            }
        }

        string display;

        static string RepoDir => Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", ".."));

        static string Quote(string s) => "\"" + s + "\"";

        Process Start(string exe, string args, bool output = false)
        {
            var psi = new ProcessStartInfo(exe, args) { WorkingDirectory = Dir, UseShellExecute = false, RedirectStandardOutput = output, RedirectStandardError = output };
            // MONO_IOMAP=all lets Mono map Windows-style paths and letter case onto the file
            // system.
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            if (display != null) psi.EnvironmentVariables["DISPLAY"] = display;
            var p = Process.Start(psi);
            procs.Add(p);
            return p;
        }

        void EmitDriver()
        {
            // Saved into Dir so that veltaren_ui.exe sits next to the copied assemblies it calls
            // into.
            var ab = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("veltaren_ui"), AssemblyBuilderAccess.Save, Dir);
            var tb = ab.DefineDynamicModule("veltaren_ui", "veltaren_ui.exe").DefineType("VeltarenUi", TypeAttributes.Public);
            var main = tb.DefineMethod("Main", MethodAttributes.Public | MethodAttributes.Static, typeof(int), new[] { typeof(string[]) });
            // STAThread is needed because Ui.Main opens WinForms windows.
            main.SetCustomAttribute(new CustomAttributeBuilder(typeof(STAThreadAttribute).GetConstructor(Type.EmptyTypes), new object[0]));
            var il = main.GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            // Main passes its args straight to Ui.Main and returns Ui.Main's result as the exit
            // code.
            il.Emit(OpCodes.Call, typeof(Ui).GetMethod("Main"));
            il.Emit(OpCodes.Ret);
            tb.CreateType();
            ab.SetEntryPoint(main, PEFileKinds.WindowApplication);
            ab.Save("veltaren_ui.exe");
        }

        /// <summary>Runs scenario (a static method taking Ui) in the child; returns its "@@" lines.</summary>
        public Dictionary<string, string> Run(Action<Ui> scenario, string arg = null, int timeoutMs = 150000)
        {
            string name = scenario.Method.DeclaringType.FullName + "." + scenario.Method.Name;
            var p = Start("mono", "--debug veltaren_ui.exe " + Quote(name) + (arg != null ? " " + Quote(arg) : ""), true);
            var result = new Dictionary<string, string>();
            var err = new StringBuilder();
            // Lines look like "@@key=value"; the key runs up to the first '=', so "@@rows=3"
            // stores rows as "3", and a later line with the same key overwrites an earlier one.
            p.OutputDataReceived += (s, e) => { if (e.Data != null && e.Data.StartsWith("@@")) lock (result) { int i = e.Data.IndexOf('='); result[e.Data.Substring(2, i - 2)] = e.Data.Substring(i + 1); } };
            p.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (err) err.AppendLine(e.Data); };
            p.BeginOutputReadLine();
            p.BeginErrorReadLine();
            // A run past timeoutMs is killed and marked "timeout"; the untimed WaitForExit then
            // waits for the redirected output to be fully read.
            if (!p.WaitForExit(timeoutMs)) { p.Kill(); result["error"] = "timeout"; }
            p.WaitForExit();
            result["exit"] = p.ExitCode.ToString();
            if (!result.ContainsKey("error") && p.ExitCode != 0) result["error"] = err.ToString();
            // Any non-zero exit throws, carrying stderr or "timeout" plus the messages the
            // scenario reported.
            if (p.ExitCode != 0) throw new Exception("veltaren run failed: " + result["error"] + " messages: " + (result.TryGetValue("messages", out var m) ? m : ""));
            return result;
        }

        public string Get(string path)
        {
            using (var c = new System.Net.WebClient { Encoding = Encoding.UTF8 }) return c.DownloadString(Url + path);
        }

        public string File_(string name) => File.ReadAllText(Path.Combine(Dir, name), Encoding.UTF8);

        public void Dispose()
        {
            // Reversed so the latest processes (UI runs) are killed before backoffice.py and Xvfb.
            procs.Reverse();
            foreach (var p in procs) { try { if (!p.HasExited) { p.Kill(); p.WaitForExit(5000); } } catch { } }
            try { Directory.Delete(Dir, true); } catch { }
        }
    }
}
