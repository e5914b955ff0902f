// Stand-in for Lib_Common.Controls.UcTextBox (outside library): a TextBox that paints a prompt
// text while it is empty.
using System.Drawing;
using System.Windows.Forms;

namespace Lib_Common.Controls
{
    public class UcTextBox : TextBox
    {
        private string promptText = "";
        public string PromptText { get { return promptText; } set { promptText = value ?? ""; Invalidate(); } }
        public Font PromptFont { get; set; } = SystemFonts.DefaultFont;
        public Color PromptColor { get; set; } = Color.Gray;

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == 0x000F && Text.Length == 0 && promptText.Length > 0 && !Focused)
            {
                using (Graphics g = CreateGraphics())
                {
                    TextRenderer.DrawText(g, promptText, PromptFont ?? Font, new Point(1, 1), PromptColor);
                }
            }
        }
    }
}
