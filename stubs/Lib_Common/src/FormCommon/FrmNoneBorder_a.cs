// Stand-in for Lib_Common.FormCommon.FrmNoneBorder_a (outside library): a borderless form with a
// title bar label (lb_title), an optional close button and a version text; drag by the title.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Lib_Common.FormCommon
{
    public class FrmNoneBorder_a : Form
    {
        protected Label lb_title;
        private readonly Label lb_close;
        private readonly Label lb_version;
        private Point dragFrom;

        public FrmNoneBorder_a()
        {
            FormBorderStyle = FormBorderStyle.None;
            lb_title = new Label { Name = "lb_title", Location = new Point(0, 0), Size = new Size(600, 40),
                TextAlign = ContentAlignment.MiddleLeft, BackColor = Color.FromArgb(45, 140, 240), ForeColor = Color.White };
            lb_close = new Label { Text = "×", Size = new Size(40, 40), TextAlign = ContentAlignment.MiddleCenter,
                Anchor = AnchorStyles.Top | AnchorStyles.Right, BackColor = lb_title.BackColor, ForeColor = Color.White };
            lb_version = new Label { Size = new Size(160, 20), Anchor = AnchorStyles.Bottom | AnchorStyles.Right,
                TextAlign = ContentAlignment.MiddleRight, ForeColor = Color.Gray };
            lb_close.Click += (s, e) => Close();
            lb_title.MouseDown += (s, e) => dragFrom = e.Location;
            lb_title.MouseMove += (s, e) => { if (e.Button == MouseButtons.Left) Location = new Point(Left + e.X - dragFrom.X, Top + e.Y - dragFrom.Y); };
            Controls.Add(lb_close);
            Controls.Add(lb_version);
            Controls.Add(lb_title);
        }

        public string FormTitle { get { return lb_title.Text; } set { lb_title.Text = value; Text = value; } }
        public bool ShowClose { get { return lb_close.Visible; } set { lb_close.Visible = value; } }
        public string FormVersion { get { return lb_version.Text; } set { lb_version.Text = value; } }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            lb_close.Location = new Point(ClientSize.Width - lb_close.Width, 0);
            lb_version.Location = new Point(ClientSize.Width - lb_version.Width - 4, ClientSize.Height - lb_version.Height);
            lb_close.BringToFront();
        }
    }
}
