using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace midevel
{
    /// <summary>
    /// Shows a server's reply beside the data that was posted. Sucess says whether the reply
    /// reports success: JSON success/IsSuccess true or RetCode 0, XML successful="Y" or
    /// resultcode 1.
    /// </summary>
    public class MideVelErrorForm : Form
    {
        public bool Sucess { get; private set; }

        public MideVelErrorForm(string reply, string posted)
        {
            Text = "上传结果";
            Width = 700; Height = 500;
            StartPosition = FormStartPosition.CenterScreen;
            TextBox tbReply = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Top, Height = 200, Text = reply };
            TextBox tbPosted = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Text = posted };
            Button ok = new Button { Text = "确定", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            // Docking is laid out from the last added control back. The button and the top reply
            // box are placed first, and the posted box, added first, fills what is left.
            Controls.Add(tbPosted); Controls.Add(tbReply); Controls.Add(ok);
            AcceptButton = ok;
            Sucess = ReplySaysSuccess(reply);
        }

        /// <summary>
        /// A null or empty reply, plain text, or text that fails to parse all count as failure.
        /// Parse errors are logged, not thrown.
        /// </summary>
        private static bool ReplySaysSuccess(string reply)
        {
            string r = (reply ?? "").Trim();
            try
            {
                if (r.StartsWith("{"))
                {
                    // Properties are searched at any depth, and the first match returns true.
                    // Names and values are lowered, so "Success": "True" also counts.
                    foreach (JProperty p in JObject.Parse(r).Descendants().OfType<JProperty>())
                    {
                        string name = p.Name.ToLower(), value = p.Value.ToString().Trim().ToLower();
                        if ((name == "success" || name == "issuccess") && value == "true") { return true; }
                        if (name == "retcode" && value == "0") { return true; }
                    }
                }
                else if (r.StartsWith("<"))
                {
                    XDocument doc = XDocument.Parse(r);
                    // Unlike the JSON branch, this compares case-sensitively: successful must be
                    // exactly "Y" and the resultcode text exactly "1".
                    if (doc.Descendants().Any(e => (string)e.Attribute("successful") == "Y" || (e.Name.LocalName == "resultcode" && e.Value.Trim() == "1")))
                    { return true; }
                }
            }
            catch (Exception ex)
            {
                MideVelLog.WriteLog("返回结果解析异常:" + ex.Message, "", null);
            }
            return false;
        }
    }
}
