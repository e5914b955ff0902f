using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Km_CalculateWeightScale.AIScale20;
using Km_CalculateWeightScale.AIScale20.AIFactory;
using Km_CalculateWeightScale.Common;
using KPos.Tests.Helpers;
using Xunit;

namespace KPos.Tests.KmCalc
{
    /// <summary>Job 4: engine admin in FrmAISetting, opened from the till, on the OS engine.</summary>
    public class SettingTests
    {
        /// <summary>
        /// Invoke waits until the action has run on the form's thread. BeginInvoke is used wherever
        /// the action opens a modal form.
        /// </summary>
        static void Do(Form f, Action a) => f.Invoke(a);
        static Button Button(Form f, string name) => (Button)f.Controls.Find(name, true)[0];
        /// <summary>
        /// Calls Control's protected OnXxx method, so the handlers run as they would for real mouse
        /// input.
        /// </summary>
        static void Raise(Control c, string method, EventArgs e) =>
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });

        static string[] Match()
        {
            var rsp = new Km_MatchRsp();
            // A result of 0 means success. The codes are whatever the engine currently matches.
            Assert.Equal(0, AIScaleFactory.GetAiJob().MachingItem(ref rsp));
            return rsp.Data.Select(d => d.ProductCode).ToArray();
        }

        /// <summary>Answers Mono's folder or file dialog with this path, as if picked.</summary>
        static void AnswerDialog(string path)
        {
            Form form = null;
            // The common dialog shows as an internal form, and its private "owner" field leads
            // back to the CommonDialog. These are private field names, so the helper depends on
            // them staying as they are.
            ServiceRun.WaitFor(() => (form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().FullName.StartsWith("System.Windows.Forms.CommonDialog"))) != null, 20000);
            var dialog = (CommonDialog)form.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            form.BeginInvoke(new Action(() =>
            {
                // A folder dialog takes the path and closes with OK.
                if (dialog is FolderBrowserDialog fb) { fb.SelectedPath = path; form.DialogResult = DialogResult.OK; }
                else
                {
                    var t = typeof(FileDialog);
                    var view = t.GetField("mwfFileView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
                    // A file dialog is driven like a user would: change to the folder, type the
                    // name, press open. That way its own checks still run.
                    view.GetType().GetMethod("ChangeDirectory", new[] { typeof(object), typeof(string) }).Invoke(view, new object[] { null, Path.GetDirectoryName(path) });
                    ((ComboBox)t.GetField("fileNameComboBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).Text = Path.GetFileName(path);
                    ((Button)t.GetField("openSaveButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).PerformClick();
                }
            }));
        }

        [Fact]
        public void ActivationRefusedTrialExpiredCameraAreaKeptLearningDataExportedAndImported()
        {
            using (var pty = new Pty())
            using (var host = new KmHost(Engines.Ini("OS"), dir => { pty.LinkAs(dir, "COM5"); Engines.Prepare(dir); }))
            using (new WeighTests.Streaming(pty, WeighTests.Frame(true, "+0000000")))
            {
                Assert.Equal(0, host.Host.AiInit.Result);
                host.Host.BeginInvoke(new Action(() => host.Click("AI设置")));
                var set = KmHost.WaitForm<FrmAISetting>();
                // Waits for the engine status to appear before any button is pressed.
                Assert.True(ServiceRun.WaitFor(() => (bool)set.Invoke(new Func<bool>(() => set.Controls.Find("txtStatus", true)[0].Text != "")), 10000));

                set.BeginInvoke(new Action(() => { set.Controls.Find("txtSnNo", true)[0].Text = "ABCD-1234"; Button(set, "btnInitPos").PerformClick(); }));
                // The key "ABCD-1234" is refused with code -1003, and this exact message is
                // expected.
                Assert.Equal("激活失败，返回码:-1003 \n激活码无效，激活失败", KmHost.AnswerMessageBox());

                set.BeginInvoke(new Action(() => Button(set, "btnProbation").PerformClick()));
                Assert.StartsWith("试用失败", KmHost.AnswerMessageBox());
                // A refused trial leaves Probation at "0" in the registry.
                Assert.Equal("0", RegHelper.GetRegValue("Probation"));

                set.BeginInvoke(new Action(() => Button(set, "btnSetCamera").PerformClick()));
                var cam = KmHost.WaitForm<FrmSetCamera>();
                cam.BeginInvoke(new Action(() =>
                {
                    var pic = cam.Controls.Find("picCamera", true)[0];
                    // A drag from (100,80) to (420,360) gives the area x=100, y=80, w=320, h=280.
                    Raise(pic, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 100, 80, 0));
                    Raise(pic, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 420, 360, 0));
                    Raise(pic, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 420, 360, 0));
                    Button(cam, "btnSave").PerformClick();
                }));
                // Saving closes the form, and the engine is queried only after that.
                Assert.True(ServiceRun.WaitFor(() => !cam.Visible, 10000));
                int x = 0, y = 0, w = 0, h = 0;
                Assert.Equal(0, AIScaleFactory.GetAiJob().GetCameraPoint(ref x, ref y, ref w, ref h));
                Assert.Equal(new[] { 100, 80, 320, 280 }, new[] { x, y, w, h });

                // Learning data: the engine learns a pick, it is exported, cleared and imported back.
                Assert.Equal(0, AIScaleFactory.GetAiJob().FeedBack_Hand("1", Km_WmAceSetting.ERPItems[2]));
                string exportDir = Path.Combine(host.Dir, "export");
                Directory.CreateDirectory(exportDir);
                set.BeginInvoke(new Action(() => Button(set, "btnExport").PerformClick()));
                AnswerDialog(exportDir);
                Assert.StartsWith("导出成功", KmHost.AnswerMessageBox());
                // Single: the export must write exactly one file.
                string file = Directory.GetFiles(exportDir).Single();
                string[] learned = Match();
                Assert.Contains("33", learned);
                // Clearing, and then matching nothing, proves that the later result comes from the
                // import.
                Assert.Equal(0, AIScaleFactory.GetAiJob().Clear());
                Assert.Empty(Match());
                set.BeginInvoke(new Action(() => Button(set, "btnImport").PerformClick()));
                var choose = KmHost.WaitForm<FrmChooseImportType>();
                choose.BeginInvoke(new Action(() => ((Button)choose.Controls.Find("btnFile", true)[0]).PerformClick()));
                AnswerDialog(file);
                Assert.Equal("已成功导入学习数据！", KmHost.AnswerMessageBox());
                // The import must restore the same codes in the same order.
                Assert.Equal(learned, Match());
                Do(set, () => set.Close());
            }
        }
    }
}
