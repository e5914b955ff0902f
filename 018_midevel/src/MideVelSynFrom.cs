using System;
using System.Drawing;
using System.Windows.Forms;
using midevel.MideVelService;

namespace midevel
{
    /// <summary>
    /// Master-data sync: sends the Add_NN rows of the [sql_env] base file to the cloud-config API
    /// (MideVelServiceDao.BaseInsertData), each only where its Check_NN finds no row yet.
    /// </summary>
    public class MideVelSynFrom : Form
    {
        public MideVelSynFrom()
        {
            Text = "同步基础资料";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(360, 110);
            Label info = new Label { Text = "将基础资料同步到财务接口配置?", Location = new Point(12, 15), Size = new Size(336, 40) };
            Button syn = new Button { Text = "同步", Location = new Point(170, 70), Size = new Size(80, 28) };
            Button close = new Button { Text = "关闭", Location = new Point(266, 70), Size = new Size(80, 28), DialogResult = DialogResult.Cancel };
            syn.Click += (s, e) =>
            {
                if (MideVelParm.VsersionSet != "XLS" && MideVelParm.VsersionSet != "HMY")
                {
                    MessageBox.Show("当前版本不需要同步！", "提示信息");
                    return;
                }
                string err = MideVelServiceDao.BaseInsertData();
                info.Text = err == "" ? "同步完成！" : err;
            };
            Controls.Add(info); Controls.Add(syn); Controls.Add(close);
            CancelButton = close;
        }
    }
}
