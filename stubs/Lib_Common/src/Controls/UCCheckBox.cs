// Stand-in for Lib_Common.Controls.UCCheckBox (outside library): a check box user control with a
// caption (TextValue) that raises CheckedChangeEvent.
using System;
using System.Windows.Forms;

namespace Lib_Common.Controls
{
    public class UCCheckBox : UserControl
    {
        private readonly CheckBox box = new CheckBox { Dock = DockStyle.Fill, AutoSize = false };
        public event EventHandler CheckedChangeEvent;

        public UCCheckBox()
        {
            Height = 30;
            box.CheckedChanged += (s, e) => CheckedChangeEvent?.Invoke(this, e);
            Controls.Add(box);
        }

        public bool Checked { get { return box.Checked; } set { box.Checked = value; } }
        public string TextValue { get { return box.Text; } set { box.Text = value; } }
    }
}
