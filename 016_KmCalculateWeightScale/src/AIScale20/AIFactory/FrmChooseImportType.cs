using System;
using System.Drawing;
using System.Net;
using System.Windows.Forms;

namespace Km_CalculateWeightScale.AIScale20.AIFactory
{
    /// <summary>
    /// 选择导入方式: RETURNS is "" when cancelled, "FILE" to import from a file, or the IP address of
    /// the device to sync from (offered when the form is built with allowSync).
    /// </summary>
    public class FrmChooseImportType : Form
    {
        public string RETURNS { get; private set; } = "";
        private readonly TextBox txtIp = new TextBox { Name = "txtIp", Location = new Point(120, 62), Width = 160 };

        public FrmChooseImportType(bool allowSync)
        {
            Text = "选择导入方式";
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new Size(400, 150);
            Button btnFile = new Button { Name = "btnFile", Text = "从文件导入", Location = new Point(20, 15), Size = new Size(360, 36) };
            Button btnSync = new Button { Name = "btnSync", Text = "同步", Location = new Point(290, 60), Size = new Size(90, 28), Enabled = allowSync };
            Button btnCancel = new Button { Name = "btnCancel", Text = "取消", Location = new Point(290, 105), Size = new Size(90, 32), DialogResult = DialogResult.Cancel };
            Label lbIp = new Label { Text = "从设备同步 IP:", Location = new Point(20, 65), AutoSize = true };
            // Without allowSync the box and the sync button are both disabled, leaving only file
            // import or cancel.
            txtIp.Enabled = allowSync;
            // "FILE" can never equal an address string, so callers can tell the two results apart.
            btnFile.Click += (s, e) => { RETURNS = "FILE"; DialogResult = DialogResult.OK; };
            btnSync.Click += (s, e) =>
            {
                IPAddress ip;
                // Text is trimmed before parsing; an unparseable entry shows an alert and keeps
                // the dialog open.
                if (!IPAddress.TryParse(txtIp.Text.Trim(), out ip))
                {
                    Lib_Common.Control.MessageBoxEx.ShowAlert("请输入正确的IP地址", this);
                    return;
                }
                // RETURNS gets the address as IPAddress formats it, not the raw typed text.
                RETURNS = ip.ToString();
                DialogResult = DialogResult.OK;
            };
            Controls.AddRange(new Control[] { btnFile, lbIp, txtIp, btnSync, btnCancel });
            // Esc and 取消 close with DialogResult.Cancel and RETURNS left as "".
            CancelButton = btnCancel;
        }
    }
}
