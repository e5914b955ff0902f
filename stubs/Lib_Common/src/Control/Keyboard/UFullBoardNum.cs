// Stand-in for Lib_Common.Control.Keyboard.UFullBoardNum (outside library): an on-screen keyboard
// (digits, letters, back, clear, close) that types into the focused control with SendKeys.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Lib_Common.Control.Keyboard
{
    public class UFullBoardNum : UserControl
    {
        public string ShowType { get; set; } = "0";
        public event EventHandler eleClearClick;
        public event EventHandler elecloseClick;

        public UFullBoardNum()
        {
            Size = new Size(560, 200);
            FlowLayoutPanel keys = new FlowLayoutPanel { Dock = DockStyle.Fill };
            foreach (char c in "1234567890QWERTYUIOPASDFGHJKLZXCVBNM")
            {
                Button b = new Button { Text = c.ToString(), Size = new Size(50, 40), TabStop = false };
                b.Click += (s, e) => SendKeys.Send(((Button)s).Text);
                keys.Controls.Add(b);
            }
            Button back = new Button { Text = "←", Size = new Size(50, 40), TabStop = false };
            back.Click += (s, e) => SendKeys.Send("{BACKSPACE}");
            Button clear = new Button { Text = "清空", Size = new Size(70, 40), TabStop = false };
            clear.Click += (s, e) => eleClearClick?.Invoke(this, e);
            Button close = new Button { Text = "关闭", Size = new Size(70, 40), TabStop = false };
            close.Click += (s, e) => elecloseClick?.Invoke(this, e);
            keys.Controls.AddRange(new System.Windows.Forms.Control[] { back, clear, close });
            Controls.Add(keys);
        }
    }
}
