using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using veltaren;

namespace KPos.Tests.Veltaren
{
    /// <summary>
    /// Runs inside the child process VeltRun starts: opens veltaren's main window on an STA thread
    /// as Program.Main does, runs one scenario against it (clicks and reads its controls), records
    /// the texts of message boxes (answering them "Yes") and writes "@@key=value" lines for the test.
    /// </summary>
    public sealed class Ui
    {
        public Km_BalanceForm Form;
        public readonly List<string> Messages = new List<string>();
        /// <summary>Gets the other dialogs the code opens (choose-IP, print preview); returns true when handled.</summary>
        public Func<Form, bool> OnDialog = f => false;
        readonly ManualResetEvent shown = new ManualResetEvent(false);

        /// <summary>Ends the process at once, once its lines are written: in a normal shutdown Mono's
        /// WinForms finalizers (DoubleBuffer, DestroyOffscreenDrawable) can throw and turn a finished
        /// run into a crash.</summary>
        [DllImport("libc")] static extern void _exit(int status);

        public static int Main(string[] args)
        {
            var ui = new Ui();
            try
            {
                if (args.Length > 1) Km_BalanceParm.MainParm = args[1];
                var t = new Thread(() =>
                {
                    ui.Form = new Km_BalanceForm();
                    ui.Form.Shown += (s, e) => ui.shown.Set();
                    Application.Run(ui.Form);
                    ui.shown.Set();
                });
                t.SetApartmentState(ApartmentState.STA);
                t.IsBackground = true;
                t.Start();
                new Thread(ui.CloseDialogs) { IsBackground = true }.Start();
                if (!ui.shown.WaitOne(60000)) throw new TimeoutException("main window not shown");
                int dot = args[0].LastIndexOf('.');
                Type.GetType(args[0].Substring(0, dot), true).GetMethod(args[0].Substring(dot + 1)).Invoke(null, new object[] { ui });
                ui.Put("messages", string.Join(" | ", ui.Messages));
                try { ui.Do(() => ui.Form.page2?.CloseMessage()); } catch { }
                Console.Out.Flush();
                _exit(0);
            }
            catch (Exception ex)
            {
                ui.Put("messages", string.Join(" | ", ui.Messages));
                ui.Put("error", (ex.InnerException ?? ex).ToString().Replace("\n", " "));
                Console.Out.Flush();
                _exit(3);
            }
            return 0;
        }

        public void Put(string key, object value) => Console.WriteLine("@@" + key + "=" + Convert.ToString(value).Replace("\n", " ").Replace("\r", ""));

        /// <summary>Runs a on the UI thread and waits for it (message boxes it opens are closed meanwhile).</summary>
        public void Do(Action a, int timeoutMs = 120000)
        {
            Exception err = null;
            var done = new ManualResetEvent(false);
            Form.BeginInvoke((Action)(() => { try { a(); } catch (Exception ex) { err = ex; } finally { done.Set(); } }));
            if (!done.WaitOne(timeoutMs)) throw new TimeoutException("UI action did not finish");
            if (err != null) throw new Exception("UI action failed", err);
        }

        public T Get<T>(Func<T> f) { T r = default(T); Do(() => r = f()); return r; }

        public bool WaitFor(Func<bool> cond, int timeoutMs)
        {
            var end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (DateTime.Now < end) { if (Get(cond)) return true; Thread.Sleep(200); }
            return Get(cond);
        }

        public static T F<T>(object owner, string field) =>
            (T)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);

        /// <summary>Clicks a button of owner as the user does (raises its Click handlers).</summary>
        public void Click(object owner, string button) =>
            Do(() => typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(F<Control>(owner, button), new object[] { EventArgs.Empty }));

        void CloseDialogs()
        {
            while (true)
            {
                Thread.Sleep(150);
                Form f0 = Form;
                if (f0 == null || f0.IsDisposed) continue;
                try
                {
                    f0.BeginInvoke((Action)(() =>
                    {
                        foreach (Form f in new List<Form>(Application.OpenForms.Count > 0 ? ToList(Application.OpenForms) : new List<Form>()))
                        {
                            if (f.GetType().Name == "MessageBoxForm")
                            {
                                lock (Messages) Messages.Add(Convert.ToString(f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(f)));
                                f.DialogResult = DialogResult.Yes; // "是" for the YesNo questions
                                f.Close();
                            }
                            else if (f != Form && f.TopLevel && f.Visible)
                            {
                                try { OnDialog(f); }
                                catch (Exception ex) { lock (Messages) Messages.Add("dialog handler: " + ex.Message); f.Close(); }
                            }
                        }
                    }));
                }
                catch (InvalidOperationException) { }
            }
        }

        static List<Form> ToList(FormCollection c) { var l = new List<Form>(); foreach (Form f in c) l.Add(f); return l; }
    }
}
