using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using KPos.Tests.Helpers;
using KmScaleHost;

namespace KPos.Tests.KmCalc
{
    /// <summary>
    /// Runs the example till (KmScaleHost.FrmHost) in this process as it runs on its own: a fresh
    /// folder holds its kmjxc.ini and files and is both its program folder (Application.StartupPath,
    /// taken by Mono from the command line, which is set here) and the current folder (serial
    /// port names); its window runs on its own UI thread under an X display.
    /// </summary>
    public sealed class KmHost : IDisposable
    {
        [DllImport("__Internal")] static extern void mono_runtime_set_main_args(int argc, string[] argv);

        static Process xvfb;
        /// <summary>Exceptions the window thread did not handle (WinForms shows them in a dialog).</summary>
        public static readonly System.Collections.Concurrent.ConcurrentQueue<Exception> Errors = new System.Collections.Concurrent.ConcurrentQueue<Exception>();
        public string Dir { get; }
        public FrmHost Host { get; private set; }
        readonly Thread ui;
        readonly string oldCwd;
        readonly string[] oldArgs;

        public KmHost(string ini, Action<string> prepare = null)
        {
            Dir = Path.Combine(Path.GetTempPath(), "kmcalc-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(Dir);
            File.WriteAllText(Path.Combine(Dir, "kmjxc.ini"), "\r\n" + ini.Replace("\n", "\r\n"));
            prepare?.Invoke(Dir);
            oldArgs = Environment.GetCommandLineArgs();
            mono_runtime_set_main_args(1, new[] { Path.Combine(Dir, "KmScaleHost.exe") });
            oldCwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = Dir;
            EnsureDisplay();
            var shown = new ManualResetEventSlim();
            ui = new Thread(() =>
            {
                Application.ThreadException += (s, e) => Errors.Enqueue(e.Exception);
                Host = new FrmHost();
                Host.Shown += (s, e) => shown.Set();
                Application.Run(Host);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            if (!shown.Wait(30000)) throw new TimeoutException("host window did not show");
        }

        static void EnsureDisplay()
        {
            if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY"))) return;
            // Xvfb picks a free display and ends with this process.
            string script = "Xvfb -displayfd 1 -screen 0 1024x768x24 -nolisten tcp & x=$!; while kill -0 " + Process.GetCurrentProcess().Id + " 2>/dev/null; do sleep 1; done; kill $x";
            xvfb = Process.Start(new ProcessStartInfo("sh", "-c '" + script + "'") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = "/" });
            string display = xvfb.StandardOutput.ReadLine();
            Environment.SetEnvironmentVariable("DISPLAY", ":" + display.Trim());
        }

        /// <summary>Runs on the window's thread.</summary>
        public T Ui<T>(Func<T> f) => (T)Host.Invoke(f);

        public void Ui(Action a) => Host.Invoke(a);

        /// <summary>Clicks the host's button with this caption.</summary>
        public void Click(string text) => Ui(() => Host.Controls.OfType<Button>().First(b => b.Text == text).PerformClick());

        /// <summary>The first open form of type T, waited for.</summary>
        public static T WaitForm<T>(int timeoutMs = 20000) where T : Form
        {
            T form = null;
            ServiceRun.WaitFor(() => (form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible)) != null, timeoutMs);
            return form ?? throw new TimeoutException(typeof(T).Name + " did not open " + string.Join("\n", Errors));
        }

        /// <summary>Text of the library's message box, closed with its first (OK/yes) button.</summary>
        public static string AnswerMessageBox(int timeoutMs = 20000, bool yes = true)
        {
            Form box = null;
            ServiceRun.WaitFor(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Name == "MessageBoxEx" && f.Visible)) != null, timeoutMs);
            if (box == null) throw new TimeoutException("no message box; open: " + string.Join(",", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + (f.Visible ? "+" : "-") + f.Text + string.Join("|", f.Controls.Cast<Control>().Select(c => c.Text)))) + " " + string.Join("\n", Errors));
            string text = (string)box.Invoke(new Func<string>(() => box.Controls.Find("lbMsg", false)[0].Text));
            box.Invoke(new Action(() => box.DialogResult = yes ? box.Controls.OfType<FlowLayoutPanel>().First().Controls.OfType<Button>().Last().DialogResult : DialogResult.No));
            return text;
        }

        public void Dispose()
        {
            try { Host.BeginInvoke(new Action(() => Host.Close())); } catch { }
            ui.Join(15000);
            // The till's UnInit ends the SF plug-in with QUIT, but the plug-in may still be exiting
            // when the window has closed, and what runs next may want its fixed port: it is ended
            // and waited for here. (The OS service is left running by design and adopted by the
            // next till.)
            string sf = Path.Combine(Dir, "ScaleAIFileSF");
            foreach (string proc in Directory.GetDirectories("/proc"))
                try
                {
                    if (!File.ReadAllText(Path.Combine(proc, "cmdline")).Contains(sf)) continue;
                    var p = Process.GetProcessById(int.Parse(Path.GetFileName(proc)));
                    p.Kill();
                    p.WaitForExit(5000);
                }
                catch { }
            // The code's watcher logs the plug-in's exit, reading the command line that
            // mono_runtime_set_main_args below frees: let it finish first.
            if (Directory.Exists(sf)) Thread.Sleep(1000);
            Environment.CurrentDirectory = oldCwd;
            mono_runtime_set_main_args(oldArgs.Length, oldArgs);
            if (Environment.GetEnvironmentVariable("KMCALC_KEEP") == null) try { Directory.Delete(Dir, true); } catch { }
        }
    }
}
