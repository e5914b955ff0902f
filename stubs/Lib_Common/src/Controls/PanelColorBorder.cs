// Stand-in for Lib_Common.Controls.PanelColorBorder (outside library): a panel that draws a
// one-pixel border on the sides switched on (top, bottom, left, right).
using System.Drawing;
using System.Windows.Forms;

namespace Lib_Common.Controls
{
    public class PanelColorBorder : Panel
    {
        public bool BorderTV { get; set; } = true;
        public bool BorderBV { get; set; } = true;
        public bool BorderLV { get; set; } = true;
        public bool BorderRV { get; set; } = true;
        private readonly Color borderColor = Color.LightGray;

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Pen p = new Pen(borderColor))
            {
                int r = Width - 1, b = Height - 1;
                if (BorderTV) e.Graphics.DrawLine(p, 0, 0, r, 0);
                if (BorderBV) e.Graphics.DrawLine(p, 0, b, r, b);
                if (BorderLV) e.Graphics.DrawLine(p, 0, 0, 0, b);
                if (BorderRV) e.Graphics.DrawLine(p, r, 0, r, b);
            }
        }
    }
}
