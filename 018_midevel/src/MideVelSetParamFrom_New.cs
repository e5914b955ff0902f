using System;
using System.Drawing;
using System.Windows.Forms;

namespace midevel
{
    /// <summary>
    /// Settings of one interface: a box per label, filled from and saved to [app_env] under the
    /// matching key; the hint of the chosen box is shown below. ReTurn is "1" after a save.
    /// </summary>
    public class MideVelSetParamFrom_New : Form
    {
        public string ReTurn = "0";
        private readonly TextBox[] boxes;

        public MideVelSetParamFrom_New(string iniFile, string[] labels, string[] keys, string title, string[] hints)
        {
            MideVelIniFile ini = new MideVelIniFile(iniFile);
            Text = string.IsNullOrEmpty(title) ? "参数设置" : title;
            StartPosition = FormStartPosition.CenterScreen;
            // Each row takes 32 pixels. With 3 labels the client area is 3*32+110 = 206 high,
            // which leaves room for the hint and the buttons.
            ClientSize = new Size(520, labels.Length * 32 + 110);
            Label hint = new Label { Location = new Point(12, labels.Length * 32 + 16), Size = new Size(496, 40) };
            boxes = new TextBox[labels.Length];
            for (int i = 0; i < labels.Length; i++)
            {
                // The loop variable is shared across iterations, so each Enter handler captures
                // its own copy to show its own hint.
                int n = i;
                Controls.Add(new Label { Text = labels[i], Location = new Point(12, 15 + i * 32), Size = new Size(130, 22) });
                boxes[i] = new TextBox { Name = keys[i], Location = new Point(150, 12 + i * 32), Size = new Size(356, 22), Text = ini.ReadString("app_env", keys[i], "") };
                // A null or shorter hints array gives an empty hint instead of an exception.
                boxes[i].Enter += (s, e) => hint.Text = hints != null && n < hints.Length ? hints[n] : "";
                Controls.Add(boxes[i]);
            }
            Button save = new Button { Text = "保存", Location = new Point(330, ClientSize.Height - 40), Size = new Size(80, 28) };
            // Closing without saving leaves ReTurn at "0".
            Button close = new Button { Text = "关闭", Location = new Point(426, ClientSize.Height - 40), Size = new Size(80, 28), DialogResult = DialogResult.Cancel };
            save.Click += (s, e) =>
            {
                // Every key is written, trimmed, even if unchanged. keys must be no longer than
                // labels, or boxes[i] goes out of range.
                for (int i = 0; i < keys.Length; i++) { ini.WriteString("app_env", keys[i], boxes[i].Text.Trim()); }
                ReTurn = "1";
                Close();
            };
            Controls.Add(hint); Controls.Add(save); Controls.Add(close);
            CancelButton = close;
        }
    }
}
