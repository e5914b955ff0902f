// Stand-in for Lib_Common.Control.Keyboard.FrmAnchor (outside library): a borderless popup that
// holds a child control and shows below its parent control (plus an offset).
using System.Drawing;
using System.Windows.Forms;

namespace Lib_Common.Control.Keyboard
{
    public class FrmAnchor : Form
    {
        private readonly System.Windows.Forms.Control m_parent;
        private readonly Point m_offset;

        public FrmAnchor(System.Windows.Forms.Control parent, System.Windows.Forms.Control child, Point? offset = null, bool border = false)
        {
            m_parent = parent;
            m_offset = offset ?? Point.Empty;
            FormBorderStyle = border ? FormBorderStyle.FixedToolWindow : FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            ClientSize = child.Size;
            child.Dock = DockStyle.Fill;
            Controls.Add(child);
        }

        protected override bool ShowWithoutActivation => true;

        protected override void OnVisibleChanged(System.EventArgs e)
        {
            if (Visible && m_parent != null && m_parent.IsHandleCreated)
            {
                Point p = m_parent.PointToScreen(new Point(0, m_parent.Height));
                Location = new Point(p.X + m_offset.X, p.Y + m_offset.Y);
            }
            base.OnVisibleChanged(e);
        }
    }
}
