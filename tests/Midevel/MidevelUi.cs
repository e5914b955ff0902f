using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using KPos.Tests.Helpers;
using midevel;

namespace KPos.Tests.Midevel
{
    /// <summary>
    /// Starts midevel as its users do (Program.Main, MideVel.ini in the working folder) on an STA
    /// thread of the test process, on an Xvfb display of its own when none is set, and answers
    /// the message boxes it opens, keeping their texts.
    /// </summary>
    public sealed class MidevelUi : IDisposable
    {
        static Process xvfb;
        public string Dir { get; }
        public MideVelMainForm Main { get; private set; }
        public readonly List<string> Messages = new List<string>();
        readonly HashSet<Form> answered = new HashSet<Form>(); // a box closed while ShowDialog is still showing it comes back: closed again, kept once
        readonly Thread ui;
        readonly string oldDir = Environment.CurrentDirectory;

        public MidevelUi(Func<string, string> iniForDir)
        {
            EnsureDisplay();
            Dir = Path.Combine(Path.GetTempPath(), "midevel-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(Dir);
            File.WriteAllText(Path.Combine(Dir, "MideVel.ini"), iniForDir(Dir));
            Environment.CurrentDirectory = Dir;
            MethodInfo main = typeof(MideVelMainForm).Assembly.GetType("midevel.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            ui = new Thread(() => main.Invoke(null, null)) { IsBackground = true };
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert(ServiceRun.WaitFor(() => (Main = Application.OpenForms.OfType<MideVelMainForm>().FirstOrDefault()) != null && Main.IsHandleCreated, 20000), "main window");
        }

        static void Assert(bool ok, string what) { if (!ok) throw new TimeoutException(what + " did not come"); }

        /// <summary>Runs f on the UI thread and waits for it, answering message boxes meanwhile.</summary>
        public T On<T>(Func<T> f, int timeoutMs = 30000)
        {
            IAsyncResult r = Main.BeginInvoke(f);
            Assert(ServiceRun.WaitFor(() => { AnswerDialogs(); return r.IsCompleted; }, timeoutMs), "UI call");
            return (T)Main.EndInvoke(r);
        }

        /// <summary>Closes every open window other than the main one and its pages, keeping its text.</summary>
        public void AnswerDialogs()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            {
                if (f == Main || !f.TopLevel || !f.Visible || f.GetType().Name == "FrmLoading") continue;
                try
                {
                    f.Invoke(new Action(() =>
                    {
                        if (!f.Visible) return;
                        if (answered.Add(f)) lock (Messages) Messages.Add(f.Text + ": " + string.Join(" ", Texts(f)));
                        f.Close();
                    }));
                }
                catch (ObjectDisposedException) { }
                catch (InvalidOperationException) { }
            }
        }

        /// <summary>Texts of the controls, and of the private text fields of a message box, which draws its text itself.</summary>
        static IEnumerable<string> Texts(Control c) =>
            c.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(c))
            .Concat(c.Controls.Cast<Control>().SelectMany(x => new[] { x.Text }.Concat(Texts(x)))).Where(t => !string.IsNullOrEmpty(t));

        /// <summary>Waits until the page has finished loading, answering dialogs meanwhile.</summary>
        public bool WaitFor(Func<bool> done, int timeoutMs = 20000) =>
            ServiceRun.WaitFor(() => { AnswerDialogs(); return On(done); }, timeoutMs);

        public void Dispose()
        {
            try { Main.BeginInvoke(new Action(Main.Close)); } catch (Exception) { }
            ServiceRun.WaitFor(() => { AnswerDialogs(); return !ui.IsAlive; }, 10000);
            Environment.CurrentDirectory = oldDir;
            try { Directory.Delete(Dir, true); } catch (Exception) { }
        }

        /// <summary>The Xvfb ends with the test process: -terminate ends it when its last client (this process) goes.</summary>
        static void EnsureDisplay()
        {
            if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")) || xvfb != null) return;
            for (int n = 90 + new Random().Next(100); ; n++)
            {
                if (File.Exists("/tmp/.X" + n + "-lock")) continue;
                xvfb = Process.Start(new ProcessStartInfo("Xvfb", ":" + n + " -screen 0 1280x800x24 -nolisten tcp -terminate") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
                if (ServiceRun.WaitFor(() => File.Exists("/tmp/.X11-unix/X" + n), 5000) && !xvfb.HasExited)
                {
                    Environment.SetEnvironmentVariable("DISPLAY", ":" + n);
                    AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { xvfb.Kill(); } catch (Exception) { } };
                    return;
                }
                try { xvfb.Kill(); } catch (Exception) { }
            }
        }
    }
}
