using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace midevel.LoadingControl
{
    /// <summary>
    /// Modal "please wait" box: runs the work on a worker thread once shown, closes when it ends
    /// and keeps any exception it threw in WorkException.
    /// </summary>
    public class FrmLoading : Form
    {
        /// <summary>
        /// Set through SetWorkAction before ShowDialog; with no work set, the thread does nothing
        /// and the box closes at once.
        /// </summary>
        private ParameterizedThreadStart work;
        private object workArg;
        public Exception WorkException { get; private set; }

        public FrmLoading(string message, Form owner)
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = owner != null && owner.Visible ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
            ClientSize = new Size(320, 60);
            Controls.Add(new Label { Text = message, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
        }

        public void SetWorkAction(ParameterizedThreadStart work, object arg)
        {
            this.work = work;
            this.workArg = arg;
        }

        /// <summary>
        /// The work starts only after the form is shown, so its window handle exists when the
        /// worker posts Close back through BeginInvoke.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Thread t = new Thread(() =>
            {
                try { work?.Invoke(workArg); }
                catch (Exception ex) { WorkException = ex; }
                // Close has to run on the UI thread. Posting it after the catch closes the box
                // whether the work finished or threw.
                BeginInvoke(new Action(Close));
            });
            // A background thread does not keep the process alive if the application exits first.
            t.IsBackground = true;
            t.Start();
        }
    }
}
