// Stand-in for Lib_Common.Control.MessageBoxEx (outside library): the library's modal message box
// (a borderless form named "MessageBoxEx" with the text in label "lbMsg" and OK or Yes/No buttons).
using System.Drawing;
using System.Windows.Forms;

namespace Lib_Common.Control
{
    public static class MessageBoxEx
    {
        public static DialogResult ShowAlert(string msg, System.Windows.Forms.Control owner = null)
        {
            return Show(msg, "提示", false, owner);
        }

        public static DialogResult ShowYesNo(string msg, string title)
        {
            return Show(msg, title, true, null);
        }

        private static DialogResult Show(string msg, string title, bool yesNo, System.Windows.Forms.Control owner)
        {
            using (Form f = new Form { Name = "MessageBoxEx", Text = title, Size = new Size(420, 200),
                StartPosition = FormStartPosition.CenterScreen, FormBorderStyle = FormBorderStyle.FixedDialog,
                MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false })
            {
                f.Controls.Add(new Label { Name = "lbMsg", Text = msg, Dock = DockStyle.Top, Height = 110,
                    TextAlign = ContentAlignment.MiddleCenter });
                FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40,
                    FlowDirection = FlowDirection.RightToLeft };
                if (yesNo)
                {
                    buttons.Controls.Add(new Button { Text = "否", DialogResult = DialogResult.No });
                    buttons.Controls.Add(new Button { Text = "是", DialogResult = DialogResult.Yes });
                }
                else
                {
                    buttons.Controls.Add(new Button { Text = "确定", DialogResult = DialogResult.OK });
                }
                f.Controls.Add(buttons);
                IWin32Window w = owner?.FindForm();
                return w == null ? f.ShowDialog() : f.ShowDialog(w);
            }
        }
    }
}
