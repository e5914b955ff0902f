using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Http;
using System.Web.Http.SelfHost;
using System.Windows.Forms;
using Km_ProxyBalance;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using veltaren.TelvaTo;

namespace veltaren
{
    /// <summary>
    /// 传秤设置：秤类型、各类型的IP/配置文件、balance.ini 参数，局域网接口与代理服务的启停
    /// balance.ini 中本页自定的键：[app_env] BalanceTypeList（勾选的秤类型 "编码:名称"，以 | 分隔）、
    /// HotKey（YES/NO）、ProxyId（代理编号，空时取计算机名）
    /// </summary>
    public partial class Km_BalanceForm_Page2 : Form
    {
        public delegate void Page1AutoTrans(int time);
        public event Page1AutoTrans page1AutoTrans;

        public delegate void DisPlayMsg(string info, bool flag);
        public event DisPlayMsg DisPlayMsgFather;

        public DataTable page1_dtItem;

        /// <summary>
        /// Stores the checked type names joined by '|'. An empty selection writes an empty string.
        /// </summary>
        private const string TypeListKey = "BalanceTypeList";

        // 段, 键, 缺省值, Km_BalanceParm 属性(空=驱动直接读ini), 说明；缺省值为 0/1/NO 的显示为勾选框
        private static readonly string[][] Options =
        {
            new[] { "app_env", "bs_branchno", "", "Branch", "门店编号" },
            new[] { "app_env", "bs_dept", "01", "Part", "部门号" },
            new[] { "app_sysvar", "pos_plu_freshno", "22", "FreshNo", "生鲜码前缀" },
            new[] { "app_sysvar", "pos_plu_freshamt", "2", "FreshAmt", "金额小数位" },
            new[] { "app_env", "TransInterval", "60", "Interval", "自动传秤间隔(秒)" },
            new[] { "app_env", "ApiPort", "1014", "ApiPort", "接口端口" },
            new[] { "app_env", "ProxyFlag", "3", "", "代理服务器(1/2/3)" },
            new[] { "app_env", "ProxyId", "", "ProxyId", "代理编号" },
            new[] { "app_env", "LSM3Mode", "0", "LSM3Mode", "LS系列模式" },
            new[] { "app_env", "bs_dhversion", "", "", "大华版本" },
            new[] { "app_env", "rls_area", "", "", "容大区域" },
            new[] { "app_env", "code_layout", "", "", "条码格式" },
            new[] { "app_env", "bs_specprice", "0", "SpecPrice", "传特价" },
            new[] { "app_env", "bs_export18", "0", "Export18", "18位码" },
            new[] { "app_env", "bs_cnmsxm", "1", "SXM", "传拼音码" },
            new[] { "app_env", "bs_itemname", "1", "FullName", "传商品全名" },
            new[] { "app_env", "bs_anjing", "0", "Jing", "按斤计价" },
            new[] { "app_env", "bs_defaultweight", "0", "Weight", "默认称重" },
            new[] { "app_env", "tld_balancebyitemcls", "0", "TLD", "按类别传秤" },
            new[] { "app_env", "item_add", "0", "AddChoose", "追加商品" },
            new[] { "app_env", "print2label", "0", "Print2Label", "打印两张标签" },
            new[] { "app_env", "bs_tofilebysup", "0", "FileBySup", "按供应商导出" },
            new[] { "app_env", "bs_toscalebysup", "0", "BalanceBySup", "按供应商传秤" },
            new[] { "app_env", "manybalances", "1", "ManyBalances", "多台秤" },
            new[] { "app_env", "bs_balprc", "0", "BalancePrc", "传会员价" },
            new[] { "app_env", "item_zdypluno", "0", "item_zdypluno", "自定义PLU号" },
            new[] { "app_env", "bs_dhplulen5", "0", "Bs_dhplulen5", "大华5位PLU" },
            new[] { "app_env", "AutoCls", "0", "AutoCls", "自动类别" },
            new[] { "app_env", "HotKey", "NO", "HotKey", "传热键" },
            new[] { "app_env", "DisPlayScan", "1", "DisPlayScan", "显示扫描" },
            new[] { "app_env", "ChooseIpMode", "1", "", "传秤时选择秤" },
            new[] { "app_env", "AutoTrans", "0", "AutoTrans", "定时自动传秤" },
            new[] { "app_env", "DWT_Trans", "0", "DWT_Trans", "电子价签自动传" },
            new[] { "app_env", "GD_Trans", "0", "GD_Trans", "改价自动传" },
            new[] { "app_env", "ApiBalance", "0", "ApiBalance", "开启局域网接口" },
            new[] { "app_env", "ProxyBalance", "0", "ProxyBalance", "开启代理服务" },
        };

        /// <summary>
        /// Keyed by the ini key alone, so o[1] must be unique across all sections in Options.
        /// </summary>
        private readonly Dictionary<string, Control> optionControls = new Dictionary<string, Control>();
        private System.Threading.Timer heartbeat;
        /// <summary>
        /// Set only after ProxyServerTrans(true) succeeds, so CloseMessage calls
        /// ProxyServerTrans(false) only for a started service.
        /// </summary>
        private bool proxyStarted;
        private string curType = "";

        public Km_BalanceForm_Page2()
        {
            InitializeComponent();
            // Runs before Load, so ListBalanceType and AllBalanceTypeList are filled before the
            // page is built.
            RestoreBalanceType();
        }

        private static Km_IniFile Ini()
        {
            return new Km_IniFile(Km_BalanceParm.IniFileName);
        }

        /// <summary>
        /// 恢复已选秤类型到 ListBalanceType，并读热键、代理编号
        /// </summary>
        private void RestoreBalanceType()
        {
            Km_IniFile ini = Ini();
            Km_BalanceParm.HotKey = ini.ReadString("app_env", "HotKey", "NO");
            Km_BalanceParm.ProxyId = ini.ReadString("app_env", "ProxyId", "");
            // A blank ProxyId falls back to the machine name in memory only; the ini value stays
            // blank.
            if (string.IsNullOrWhiteSpace(Km_BalanceParm.ProxyId))
                Km_BalanceParm.ProxyId = Environment.MachineName;
            Km_BalanceParm.ListBalanceType = new List<DataDisplayValue>();
            Km_BalanceParm.AllBalanceTypeList = new List<DataDisplayValue>();
            try
            {
                foreach (DataRow dr in Km_Balance_Factory.GetBalanceTypeList().Rows)
                {
                    // Rows whose BalanceType is "0" are never offered.
                    if (dr["BalanceType"].ToString() == "0")
                        continue;
                    string name = dr["BalanceName"].ToString();
                    Km_BalanceParm.AllBalanceTypeList.Add(new DataDisplayValue(name, name));
                }
            }
            catch (Exception ex)
            {
                Km_Log.WriteLog("RestoreBalanceType ERROR:" + ex.Message);
            }
            // Saved names the factory does not offer are dropped, so every saved type is dropped
            // if the factory failed above. An empty setting splits to one empty name.
            foreach (string name in ini.ReadString("app_env", TypeListKey, "").Split('|'))
            {
                if (Km_BalanceParm.AllBalanceTypeList.Exists(a => a.strKey == name))
                    Km_BalanceParm.ListBalanceType.Add(new DataDisplayValue(name, name));
            }
        }

        private void Km_BalanceForm_Page2_Load(object sender, EventArgs e)
        {
            try
            {
                foreach (DataDisplayValue t in Km_BalanceParm.AllBalanceTypeList)
                    clbType.Items.Add(t.strKey, Km_BalanceParm.ListBalanceType.Exists(a => a.strKey == t.strKey));
                BuildOptions();
            }
            catch (Exception ex)
            {
                Km_Log.WriteLog("Km_BalanceForm_Page2_Load ERROR:" + ex.Message);
            }
            // Passes 2 to page 1's handler when any automatic transfer flag is "1".
            if (Km_BalanceParm.AutoTrans == "1" || Km_BalanceParm.DWT_Trans == "1" || Km_BalanceParm.GD_Trans == "1")
                page1AutoTrans?.Invoke(2);
            // Runs even if building the page failed above.
            StartApi();
            StartProxy();
        }

        /// <summary>
        /// 参数控件：当前值取 Km_BalanceParm 中的值（没有对应属性的取ini）
        /// </summary>
        private void BuildOptions()
        {
            Km_IniFile ini = Ini();
            foreach (string[] o in Options)
            {
                // o[3] must name a public static property of Km_BalanceParm.
                string value = o[3] != "" ? Convert.ToString(typeof(Km_BalanceParm).GetProperty(o[3]).GetValue(null, null)) : null;
                // A blank property value falls back to the ini, except Branch, whose blank is
                // kept.
                if (value == null || (value == "" && o[3] != "Branch"))
                    value = ini.ReadString(o[0], o[1], o[2]);
                Control c;
                // The default value picks the control: 0, 1 or NO make a checkbox, and anything
                // else makes a labelled text box.
                if (o[2] == "0" || o[2] == "1" || o[2] == "NO")
                    c = new CheckBox { Text = o[4], Width = 120, Checked = value == "1" || value == "YES" };
                else
                {
                    Panel p = new Panel { Width = 250, Height = 24 };
                    p.Controls.Add(new Label { Text = o[4], Width = 120, Top = 4 });
                    c = new TextBox { Text = value, Left = 122, Width = 120 };
                    p.Controls.Add(c);
                    flpOption.Controls.Add(p);
                }
                c.Name = o[1];
                // Checkboxes are added bare, while text boxes were already added inside their
                // panel. The flow order follows Options.
                if (c is CheckBox)
                    flpOption.Controls.Add(c);
                optionControls[o[1]] = c;
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            Km_IniFile ini = Ini();
            Km_BalanceParm.ListBalanceType = new List<DataDisplayValue>();
            // CheckedItems follows the list order, so the saved order is the display order.
            foreach (object item in clbType.CheckedItems)
                Km_BalanceParm.ListBalanceType.Add(new DataDisplayValue(item.ToString(), item.ToString()));
            ini.WriteString("app_env", TypeListKey, string.Join("|", Km_BalanceParm.ListBalanceType.Select(a => a.strKey)));

            foreach (string[] o in Options)
            {
                Control c = optionControls[o[1]];
                // Options with default NO save YES or NO, other checkboxes save 1 or 0, and text
                // is saved trimmed.
                string value = c is CheckBox cb ? (o[2] == "NO" ? (cb.Checked ? "YES" : "NO") : (cb.Checked ? "1" : "0")) : c.Text.Trim();
                ini.WriteString(o[0], o[1], value);
                // SetValue writes a string, so every property named in Options must be
                // string-typed.
                if (o[3] != "")
                    typeof(Km_BalanceParm).GetProperty(o[3]).SetValue(null, value, null);
            }
            // Same fallback as RestoreBalanceType; the ini keeps what was typed.
            if (string.IsNullOrWhiteSpace(Km_BalanceParm.ProxyId))
                Km_BalanceParm.ProxyId = Environment.MachineName;

            page1AutoTrans?.Invoke(2);
            // Closing first releases the port and the subscription, so the restart below does not
            // open them twice.
            CloseMessage();
            StartApi();
            StartProxy();
            MessageBox.Show("保存成功！", "提示信息");
        }

        /// <summary>
        /// 选中一种秤：显示说明、IP列表或配置文件、PLU文件
        /// </summary>
        private void clbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (clbType.SelectedItem == null)
                return;
            curType = clbType.SelectedItem.ToString();
            Km_Balance_Factory.balance = null;
            VeltaRenlass balance = Km_Balance_Factory.GetInstance(curType);
            if (balance == null)
                return;
            lbMemo.Text = balance.DefaultMemo + "\r\n" + balance.DefaultNotes;
            // The outfile key is the first four characters of the type name, so names shorter than
            // four characters throw.
            txtOutFile.Text = Ini().ReadString("outfile", curType.Substring(0, 4), "");
            txtIpIni.Visible = balance.ShowIniFile;
            dgv_ip.Visible = !balance.ShowIniFile;
            // Types without a default IP file get an empty grid and cannot save IPs.
            btnSaveIp.Enabled = !string.IsNullOrEmpty(balance.DefaultIpFile);
            // Ini-file types edit raw text, and the grid is left unfilled.
            if (balance.ShowIniFile)
            {
                txtIpIni.Text = balance.IpIniStr;
                return;
            }
            DataTable dt = new DataTable();
            foreach (string col in new[] { "IP", "PORT", "NAME", "CHOOSE", "CLS", "SUP", "DEPT", "MEMO" })
                dt.Columns.Add(col);
            if (btnSaveIp.Enabled)
                foreach (IPModle ip in balance.GetIpByIniFile())
                    dt.Rows.Add(ip.IPAddress, ip.Port, ip.BalanceName, ip.IsChoose, ip.ClassNo, ip.SupNo, ip.DeptNo, ip.Memo);
            dgv_ip.DataSource = dt;
        }

        private void btnSaveIp_Click(object sender, EventArgs e)
        {
            if (curType == "")
                return;
            Km_Balance_Factory.balance = null;
            VeltaRenlass balance = Km_Balance_Factory.GetInstance(curType);
            if (balance == null)
                return;
            // Commits the cell being edited before the table is read.
            dgv_ip.EndEdit();
            List<IPModle> list;
            if (balance.ShowIniFile)
            {
                // Read before IpIniStr is replaced, so the list comes from the current file.
                list = balance.GetIpByIniFile();
                balance.IpIniStr = txtIpIni.Text;
            }
            else
            {
                list = new List<IPModle>();
                foreach (DataRow dr in ((DataTable)dgv_ip.DataSource).Rows)
                {
                    // Deleted rows and rows with a blank IP are skipped.
                    if (dr.RowState == DataRowState.Deleted || string.IsNullOrWhiteSpace(dr["IP"].ToString()))
                        continue;
                    // CHOOSE is stored as "0" only when it is exactly "0"; anything else, blank
                    // included, becomes "1".
                    list.Add(new IPModle
                    {
                        IPAddress = dr["IP"].ToString().Trim(), Port = dr["PORT"].ToString(), BalanceName = dr["NAME"].ToString(),
                        IsChoose = dr["CHOOSE"].ToString() == "0" ? "0" : "1", ClassNo = dr["CLS"].ToString(), SupNo = dr["SUP"].ToString(),
                        DeptNo = dr["DEPT"].ToString(), Memo = dr["MEMO"].ToString()
                    });
                }
            }
            balance.SetIpToIniFile(list);
            Ini().WriteString("outfile", curType.Substring(0, 4), txtOutFile.Text.Trim());
            // A blank box keeps the previous PLU file name.
            Km_BalanceParm.PLUFileName = txtOutFile.Text.Trim() != "" ? txtOutFile.Text.Trim() : Km_BalanceParm.PLUFileName;
            MessageBox.Show("IP设置已保存！", "提示信息");
        }

        #region 局域网接口
        private void StartApi()
        {
            if (Km_BalanceParm.ApiBalance != "1")
            {
                // Clears page 1's status when the interface is turned off.
                DisPlayMsgFather?.Invoke("", false);
                return;
            }
            try
            {
                string address = "http://127.0.0.1:" + Km_BalanceParm.ApiPort;
                HttpSelfHostConfiguration config = new HttpSelfHostConfiguration(address);
                config.Routes.MapHttpRoute("DefaultApi", "api/{controller}/{action}");
                config.MessageHandlers.Add(new veltaren.Handler.CorsHandler());
                Km_ProxyMqttService.server = new HttpSelfHostServer(config);
                // Blocks the UI thread until the listener opens. A busy port throws into the
                // catch.
                Km_ProxyMqttService.server.OpenAsync().Wait();
                Km_BalanceParm.HttpAddress = address;
                DisPlayMsgFather?.Invoke("局域网[" + Km_BalanceParm.HttpAddress + "]服务已开启", true);
            }
            catch (Exception ex)
            {
                Km_Log.WriteLog("局域网服务开启失败:" + ex.Message);
                // Cleared so CloseMessage does not try to close a server that never opened.
                Km_ProxyMqttService.server = null;
                DisPlayMsgFather?.Invoke("", false);
            }
        }
        #endregion

        #region 代理服务
        private void StartProxy()
        {
            if (Km_BalanceParm.ProxyBalance != "1")
                return;
            Km_ProxyParm.ProxyUrl = Km_BalanceParm.ProxyUrl;
            Km_ProxyParm.ProxyPwd = Km_BalanceParm.ProxyPwd;
            Km_ProxyParm.ProxyId = Km_BalanceParm.ProxyId;
            // Removing first keeps a single subscription when StartProxy runs again after a save.
            Km_ProxyMqttService.ProxyMessge -= ProxyTask;
            Km_ProxyMqttService.ProxyMessge += ProxyTask;
            try
            {
                Km_ProxyMqttService.ProxyServerTrans(true);
                proxyStarted = true;
                // 心跳：开启时立即发送一次，之后每30秒（连接保活60秒）
                heartbeat = new System.Threading.Timer(SendHeartbeat, null, 0, 30000);
            }
            catch (Exception ex)
            {
                Km_Log.WriteLog("代理服务连接失败:" + ex.Message);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread and reports the last TaskId handled.
        /// </summary>
        private void SendHeartbeat(object state)
        {
            string json = JsonConvert.SerializeObject(new { ProxyId = Km_BalanceParm.ProxyId, TaskId = Km_BalanceParm.TaskId, Time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });
            Km_ProxyMqttService.mqttClient_SendMessage("tripod/proxy/heartbeat", json);
        }

        /// <summary>
        /// 代理任务：{"TaskId":n,"items":[...]}，与局域网接口同样传秤，结果发到 tripod/proxy/result/{ProxyId}
        /// </summary>
        private int ProxyTask(string json)
        {
            Km_Log.WriteLog("代理任务:" + json);
            // Stays -1 when parsing or DoTrans throws, and a reply is sent either way.
            int ret = -1;
            try
            {
                // A missing TaskId gives 0. If parsing throws, the previous TaskId stays and is
                // reported.
                Km_BalanceParm.TaskId = (long?)JObject.Parse(json)["TaskId"] ?? 0;
                ret = new veltaren.Controllers.ItemController().DoTrans(json);
            }
            catch (Exception ex)
            {
                Km_ApiBalanceDao.errMsg = ex.Message;
            }
            string reply = JsonConvert.SerializeObject(new { ProxyId = Km_BalanceParm.ProxyId, TaskId = Km_BalanceParm.TaskId, Code = ret, Message = Km_ApiBalanceDao.errMsg, Data = Km_BalanceParm.ListBalanceResult });
            Km_ProxyMqttService.mqttClient_SendMessage("tripod/proxy/result/" + Km_BalanceParm.ProxyId, reply);
            return ret;
        }
        #endregion

        /// <summary>
        /// 关闭局域网接口、代理服务和心跳
        /// </summary>
        public void CloseMessage()
        {
            // The heartbeat stops first, so none is sent after the proxy closes.
            heartbeat?.Dispose();
            heartbeat = null;
            if (Km_ProxyMqttService.server != null)
            {
                try { Km_ProxyMqttService.server.CloseAsync().Wait(); }
                catch (Exception ex) { Km_Log.WriteLog("CloseMessage:" + ex.Message); }
                // Cleared even when closing fails, so a later StartApi creates a new server.
                Km_ProxyMqttService.server = null;
            }
            if (proxyStarted)
            {
                Km_ProxyMqttService.ProxyServerTrans(false);
                proxyStarted = false;
            }
            // Removing a handler that is not attached does nothing, so this runs unconditionally.
            Km_ProxyMqttService.ProxyMessge -= ProxyTask;
        }
    }
}
