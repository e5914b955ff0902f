/*
 * Main window of a tool that prepares and sends item data to scales. The work happens in the Load
 * handler. ReadIni parses the launch parameter, or the ini file when there is none, into a product
 * key and options. It sets the working directory, maps the key to a registry path, then opens
 * either a web address or a database whose settings are read from that registry path. It then
 * reads the remaining options and embeds three child forms in the tab pages. All settings live in
 * the static Km_BalanceParm, so the order matters: FileDir and IniFileName first, then KeyPath,
 * then the connection, then options that may query the database, and the tabs last.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using veltaren.Common;
using Microsoft.Win32;
namespace veltaren
{
    public partial class Km_BalanceForm : Form
    {
        /// <summary>
        /// Filled by AddTabPage and null before it runs; SaveDataFather and cms_close_Click
        /// dereference page3 and page2.
        /// </summary>
        public Km_BalanceForm_Page1 page1;
        public Km_BalanceForm_Page2 page2;
        public Km_BalanceForm_Page3 page3;

        /// <summary>
        /// Win32 SendMessage taking the window handle as a 64-bit integer; the overload below takes
        /// an IntPtr instead.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SendMessage(long hWnd, int msg, int wParam, int lparam);

        /// <summary>
        /// Win32 FindWindow returns the handle of a top-level window matched by class name and/or
        /// title, or IntPtr.Zero when none matches.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindow", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr FindWindow(string strClass, string strWindow);

        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lparam);

        /// <summary>
        /// Only builds the designer controls; all real setup waits for the Load event.
        /// </summary>
        public Km_BalanceForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stays false until the tray menu's exit item sets it; FormClosing reads it to choose
        /// between really closing and minimizing.
        /// </summary>
        private bool _CloseFlag = false;
        /// <summary>
        /// Any exception thrown while ReadIni builds the settings and tabs is logged and shown
        /// here, and the form stays open. The exit paths inside ReadIni end the process directly
        /// and never reach this catch.
        /// </summary>
        private void FrmBalanceMain_Load(object sender, EventArgs e)
        {
            try
            {
                // The tray icon is hidden during startup; Km_BalanceForm_SizeChanged shows it
                // again once the window is minimized.
                notifyIcon1.Visible = false;
                ReadIni();
                // Set after ReadIni, so whoever reads ApiForm finds the tabs already built, unless
                // ReadIni returned early.
                Km_BalanceParm.ApiForm = this; 
                this.Text = CommonHelper.MainTitle;
                // Branch is filled by GetBalanceParmFromIni. If ReadIni returned before that call,
                // the label shows whatever Branch held before.
                txtBranchno.Text = "当前机构:" + Km_BalanceParm.Branch;
            }
            catch (Exception ex)
            {
                Km_Log.WriteLog("FrmBalanceMain_Load ERROR:" + ex.Message);
                MessageBox.Show("初始化:" + ex.Message.ToString());
            }
          
        }

        /// <summary>
        /// 添加需要的tab页
        /// </summary>
        private void AddTabPage()
        {
            // Each page is a Form hosted as a child control. TopLevel must be false before Parent
            // is set to a TabPage, because a top-level form cannot be placed inside another
            // control.
            page1 = new Km_BalanceForm_Page1();
            page1.FormBorderStyle = FormBorderStyle.None; 
            page1.Dock = DockStyle.Fill;
            page1.TopLevel = false;
            page1.Show();
            page1.Parent = tabPage1;
            // page1's save event runs this.SaveDataFather, which calls page3.SaveData. page3 is
            // only created below, so the handler works only once AddTabPage has finished.
            page1.SaveDataFather += new Km_BalanceForm_Page1.SaveData(this.SaveDataFather);
            
            page2 = new Km_BalanceForm_Page2();
            // Binds page2's auto-transfer delegate to page1.AutoTrans, so page1 must be created
            // before page2.
            page2.page1AutoTrans += new Km_BalanceForm_Page2.Page1AutoTrans(page1.AutoTrans);
            page2.DisPlayMsgFather += new Km_BalanceForm_Page2.DisPlayMsg(DisPlayMsgFather);//传入委托，接收秤的返回信息
            
            page2.FormBorderStyle = FormBorderStyle.None;
            page2.Dock = DockStyle.Fill;
            page2.TopLevel = false;
            // page2 receives page1's dtItem after page1 exists, so both pages work from the item
            // data page1 holds.
            page2.page1_dtItem = page1.dtItem;
            page2.Show();
            page2.Parent = tabPage2;
            
            page3 = new Km_BalanceForm_Page3();
            page3.FormBorderStyle = FormBorderStyle.None;
            page3.Dock = DockStyle.Fill;
            page3.TopLevel = false;
            page3.Show();
            page3.Parent = tabPage3;
            // Mono creates a form on a hidden tab page (and runs its Load) only when that tab is
            // shown: show tabs 2 and 3 once so their Load runs here, as it does on Windows.
            tabControl1.SelectedTab = tabPage2; tabControl1.SelectedTab = tabPage3; tabControl1.SelectedTab = tabPage1;

            // FileDir may have been changed by Check_FileDir, so the settings file is looked for
            // in the resolved directory. page3 fills in defaults when the file is absent there.
            if (!System.IO.File.Exists(Km_BalanceParm.FileDir + "\\export_balance_set.txt"))
            {
                page3.IniDefaultData();
            }

            // gb_allowEdit is false only for the keys ADV, ADV9 or ADV10 with "/EDIT:0" in the
            // launch parameter. Then both settings tabs are removed and only the item tab remains.
            if (!Km_BalanceParm.gb_allowEdit)
            {
                tabPage2.Hide();
                tabPage3.Hide();
                tabControl1.TabPages.Remove(tabPage2);
                tabControl1.TabPages.Remove(tabPage3);
            }
        }

        /// <summary>
        /// 读ini参数赋值到全局使用
        /// </summary>
        private void ReadIni()
        {
            // Stays null when the launch parameter contains no "/"; the block after the parameter
            // parsing opens it in that case.
            Km_IniFile ini=null;
            //必须先设置exe运行路径到ini
            Km_BalanceParm.FileDir = System.Windows.Forms.Application.StartupPath;
            // All three paths start from the executable's folder. Check_FileDir can later replace
            // FileDir and IniFileName, but the pluno and label file paths keep the startup folder.
            Km_BalanceParm.IniFileName = Km_BalanceParm.FileDir + "\\balance.ini";
            Km_BalanceParm.balance_pluno_filename = Km_BalanceParm.FileDir + "\\balance_pluno.ini";
            Km_BalanceParm.item_label = Km_BalanceParm.FileDir + "\\item_label.ini";
            Km_BalanceParm.gb_allowEdit = true;
            // The parameter takes one of four shapes. With ":" and "BLD" but no "POS", the text
            // after the first colon is used: "BLD:S01/BLD" gives "S01/BLD". With "POS" as well,
            // the text before the colon is used and the rest goes to Pos: "S01/BLD:POS1" gives
            // "S01/BLD" and Pos "POS1". A "balancetooldir" marker in either case takes the text
            // after the first colon, or the whole string when there is no colon. Anything else is
            // used unchanged.
            if (!string.IsNullOrWhiteSpace(Km_BalanceParm.MainParm))
            {
                string commandline = "";
                if (Km_BalanceParm.MainParm.IndexOf(":") >= 0 && Km_BalanceParm.MainParm.IndexOf("BLD") >= 0 && Km_BalanceParm.MainParm.IndexOf("POS") < 0)
                    commandline = Km_BalanceParm.MainParm.Substring(Km_BalanceParm.MainParm.IndexOf(":") + 1, Km_BalanceParm.MainParm.Length-Km_BalanceParm.MainParm.IndexOf(":")-1);
                else if (Km_BalanceParm.MainParm.IndexOf(":") >= 0 && Km_BalanceParm.MainParm.IndexOf("BLD") >= 0 && Km_BalanceParm.MainParm.IndexOf("POS") >= 0)
                {
                    commandline = Km_BalanceParm.MainParm.Substring(0, Km_BalanceParm.MainParm.IndexOf(":"));
                    Km_BalanceParm.Pos = Km_BalanceParm.MainParm.Substring(Km_BalanceParm.MainParm.IndexOf(":") + 1, Km_BalanceParm.MainParm.Length - Km_BalanceParm.MainParm.IndexOf(":")-1);
                }
                else if (Km_BalanceParm.MainParm.LastIndexOf("balancetooldir") >= 0 || Km_BalanceParm.MainParm.LastIndexOf("BALANCETOOLDIR") >= 0)
                {
                    commandline = Km_BalanceParm.MainParm.Substring(Km_BalanceParm.MainParm.IndexOf(":") + 1, Km_BalanceParm.MainParm.Length - Km_BalanceParm.MainParm.IndexOf(":") - 1);
                }
                else
                    commandline = Km_BalanceParm.MainParm;
                Km_Log.WriteLog("commandline = " + commandline);
                // With a "/" present, the text before the first "/", upper-cased, decides the
                // layout. For "S01/BLD" that text is "S01", which is neither XLS nor HMY, so the
                // else branch runs.
                if (commandline.LastIndexOf("/") >= 0)
                {
                    string chkNum = "";
                    chkNum = commandline.ToString().Substring(0, commandline.ToString().IndexOf("/")).ToUpper();
                    // The XLS and HMY layout is "XLS/[address]/m/s/u[/x/key]". Check_FileDir runs
                    // first, so the ini is opened in the resolved directory before it is written.
                    if (chkNum == "XLS" || chkNum == "HMY")
                    {
                        if (chkNum == "HMY")
                            Km_BalanceParm.VsersionSet = "BALANCETOOLDIR:HMY";
                        else
                            Km_BalanceParm.VsersionSet = "BALANCETOOLDIR:XLS";
                        Check_FileDir();
                        ini = new Km_IniFile(Km_BalanceParm.IniFileName);
                        // WebUrl is the text between the first "[" and the first "]". A trailing
                        // slash is then dropped, so "[h/]" yields "h".
                        Km_BalanceParm.WebUrl = commandline.ToString().Substring(commandline.ToString().IndexOf("[") + 1, commandline.ToString().IndexOf("]") - commandline.ToString().IndexOf("[") - 1);
                        if (Km_BalanceParm.WebUrl.Substring(Km_BalanceParm.WebUrl.Length - 1, 1) == "/")
                            Km_BalanceParm.WebUrl = Km_BalanceParm.WebUrl.Substring(0, Km_BalanceParm.WebUrl.Length - 1);
                        // Splitting from "]" puts "]" at index 0. For "XLS/[a]/m1/s1/u1" the parts
                        // are "]", "m1", "s1", "u1", giving merchanId m1, SheetNo s1 and userId
                        // u1. OnlyKey is read from index 5 only when six or more parts exist,
                        // otherwise it is empty.
                        string[] orign = commandline.ToString().Substring(commandline.ToString().IndexOf("]")).Split('/');
                        Km_BalanceParm.merchanId = orign[1];
                        Km_BalanceParm.userId = orign[3];
                        Km_BalanceParm.SheetNo = orign[2];
                        Km_BalanceParm.OnlyKey = orign.Length > 5 ? orign[5] : "";
                        //write config file
                        ini.WriteString("app_env", "wcf_addr", Km_BalanceParm.WebUrl);
                        ini.WriteString("app_env", "key", Km_BalanceParm.VsersionSet);
                        ini.WriteString("app_env", "merchanId", Km_BalanceParm.merchanId);
                        ini.WriteString("app_env", "userId", Km_BalanceParm.userId);

                        // Opens or creates the .NET Framework v4.0.30319 key under
                        // HKEY_LOCAL_MACHINE and sets SchUseStrongCrypto to DWord 1. This needs
                        // write access to that hive; a failure throws into the Load handler's
                        // catch.
                        Registry.LocalMachine.CreateSubKey("SOFTWARE\\Microsoft\\.NETFramework\\v4.0.30319").SetValue("SchUseStrongCrypto", "00000001", RegistryValueKind.DWord);

                    }
                    else
                    {

                        // Otherwise the key is the text after the last "/": "S01/BLD" gives "BLD".
                        // For the six listed keys the text before the first "/" becomes the sheet
                        // number, "S01" here.
                        Km_BalanceParm.VsersionSet = commandline.Substring(commandline.LastIndexOf("/") + 1, commandline.Length - commandline.LastIndexOf("/") - 1);
                        if (Km_BalanceParm.VsersionSet == "ZY9"
                            || Km_BalanceParm.VsersionSet == "CX9"
                            || Km_BalanceParm.VsersionSet == "YY"
                            || Km_BalanceParm.VsersionSet == "BLD"
                            || Km_BalanceParm.VsersionSet == "WX"
                            || Km_BalanceParm.VsersionSet == "XWZX")
                        {
                            // 得到单号
                            Km_BalanceParm.SheetNo = commandline.Substring(0, commandline.IndexOf("/"));
                        }
                        else if (commandline.IndexOf("AUTO") > 0)
                        {
                            Km_BalanceParm.BsTransAuto = true;
                        }
                        else {
                            Km_BalanceParm.BsTransAuto = false;
                        }
                        Check_FileDir();
                        ini = new Km_IniFile(Km_BalanceParm.IniFileName);
                    }
                }
                else
                {
                    // With no "/", the whole text is the product key and ini stays null.
                    Km_BalanceParm.VsersionSet = commandline;
                }

                // The EDIT test looks at the full launch parameter, not the trimmed commandline,
                // so "/EDIT:0" counts wherever it appears.
                if ((Km_BalanceParm.VsersionSet == "ADV" || Km_BalanceParm.VsersionSet == "ADV9" || Km_BalanceParm.VsersionSet == "ADV10") && Km_BalanceParm.MainParm.Contains("/EDIT:0"))
                {
                    Km_BalanceParm.gb_allowEdit = false;
                }
            }
            else {
                 // With no launch parameter, the key and ids come from the ini in the startup
                 // folder. Check_FileDir is not called on this path, so FileDir keeps the
                 // executable's folder.
                 ini = new Km_IniFile(Km_BalanceParm.IniFileName);
                 Km_BalanceParm.VsersionSet = ini.ReadString("app_env", "key", "");
                 Km_BalanceParm.merchanId = ini.ReadString("app_env", "merchanId", "");
                 Km_BalanceParm.userId = ini.ReadString("app_env", "userId", "");
                 if (Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:XLS" || Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:HMY")
                     Registry.LocalMachine.CreateSubKey("SOFTWARE\\Microsoft\\.NETFramework\\v4.0.30319").SetValue("SchUseStrongCrypto", "00000001", RegistryValueKind.DWord);

            }
            // ini is still null when the command line had no "/". In that case it is opened here;
            // a missing file is reported first and then created empty.
            if (ini == null)
            {
                if (!File.Exists(Km_BalanceParm.IniFileName))
                {
                    MessageBox.Show(Km_BalanceParm.IniFileName+"文件不存在，请检查路径！", "提示");
                }
                ini = new Km_IniFile(Km_BalanceParm.IniFileName);
            }

            // Runs after the parameters are read but before any dialog or connection. Every other
            // process with this executable's name is ended.
            CheckOneTool();

            #region 选择系统
            // An empty key means neither the parameter nor the ini named a product. The user picks
            // one, and it is written to the ini in the directory Check_FileDir resolves for it.
            if (Km_BalanceParm.VsersionSet.Equals(""))
            {
                Km_SelectSystem frm = new Km_SelectSystem();
                frm.ShowDialog();
                if (frm.DialogResult == DialogResult.OK)
                {
                    Km_BalanceParm.VsersionSet = frm.KeyStr;
                    Check_FileDir();
                    ini = new Km_IniFile(Km_BalanceParm.IniFileName);
                    ini.WriteString("app_env", "key", Km_BalanceParm.VsersionSet);
                }
                else
                {
                    MessageBox.Show("您未选择需要传秤的产品,程序将终止!", "提示信息");
                    // Cancelling closes the window and returns at once, so no connection is
                    // attempted and no tabs are built.
                    this.Close();
                    return;
                }
            }
            Km_Log.WriteLog("Km_BalanceParm.VsersionSet = " + Km_BalanceParm.VsersionSet.ToString());
            #endregion 选择系统

            #region 根据产品获取对应的路径
            // Fails only for a key with no registry path; the process exits inside the call.
            if (!GetKeyPathByProduct())
            {
                return;
            }
            #endregion 根据产品获取对应的路径
            #region 获取连接连接属性
            // Sets either WebUrl or the database fields and DbConnect. Every failure ends the
            // process inside the call.
            if (!GetConnectInfo(ini))
            {
                return;
            }
            #endregion 获取连接连接属性
             
            // Reading this.Handle creates the window handle if it does not exist yet. The handle
            // is stored as a decimal string next to the balancenew marker.
            ini.WriteString("app_env", "balancenew", "1");
            ini.WriteString("app_env", "handle", this.Handle.ToString());
            /// 读IN参数
            GetBalanceParmFromIni(ini);
            /// 添加tab
            AddTabPage();
            // A sheet number from the command line starts an item scan right after the tabs exist.
            // Otherwise automatic mode starts minimized, which SizeChanged turns into the tray
            // icon.
            if (!string.IsNullOrWhiteSpace(Km_BalanceParm.SheetNo))
            {
                page1.ScanSxItem("C23");
            }
            else
            {
                if (Km_BalanceParm.BsTransAuto)
                    this.WindowState = FormWindowState.Minimized;
            }
        }
        /// <summary>
        /// 根据产品获取对应的路径
        /// </summary>
        /// <returns></returns>
        private bool GetKeyPathByProduct()
        {
            //生鲜STD Software\KM\kmstd\8.0
            //迷你POS Software\迷你POS
            //生鲜PRO Software\KM\kmjxc\pro
            //生鲜ADV Software\KM\kmjxc\adv
            //生鲜ADV9 Software\KM\kmadv\9.0
            //生鲜ADV1.0 Software\KM\kmadv\10.0
            //农贸ZY Software\KM\kmzy\8.0
            //农贸SP2科脉专业版 Software\KM\kmzy\9.0
            //超市CX9 Software\KM\kmcx\9.0
            //生鲜SP2自助版 Software\KM\kmpfw\8.0
            //生鲜ES8.0 Software\KM\kmes\10.0
            //生鲜ES11.0 Software\KM\kmes\11.0
            //餐饮CZ11.0 Software\KM\kmcz\11.0
            //生鲜通1.5系统 Software\KM\kmtou\8.0
            //福州8.0 Software\KM\kmfz\8.0
            //华北9.0 Software\KM\kmhb\9.0
            string keyPath = "";
            // Matching is exact and case-sensitive: "qfbl", "qfcs" and "kmrt" are lower case, and
            // "QFBL" falls to default. Several keys share a path: ES10 and ES11; YD01 and ADV10;
            // BLD, WX and YY; XWZX and both BALANCETOOLDIR keys.
            switch (Km_BalanceParm.VsersionSet)
            {
                case "STD":
                    keyPath = @"Software\KM\kmstd\8.0";
                    break;
                case "MNP":
                    keyPath = @"Software\迷你POS";
                    break;
                case "PRO":
                    keyPath = @"Software\KM\kmjxc\pro";
                    break;
                case "ADV":
                    keyPath = @"Software\KM\kmjxc\adv";
                    break;
                case "ADV9":
                    keyPath = @"Software\KM\kmadv\9.0";
                    break;
                case "ZY":
                    keyPath = @"Software\KM\kmzy\8.0";
                    break;
                case "ZY9":
                    keyPath = @"Software\KM\kmzy\9.0";
                    break;
                case "CX9":
                    keyPath = @"Software\KM\kmcx\9.0";
                    break;
                case "PFW":
                    keyPath = @"Software\KM\kmpfw\8.0";
                    break;
                case "ES":
                    keyPath = @"Software\KM\kmes\10.0";
                    break;
                case "ES10":
                    keyPath = @"Software\KM\kmes\11.0";
                    break;
                case "ES11":
                    keyPath = @"Software\KM\kmes\11.0";
                    break;
                case "CZ11":
                    keyPath = @"Software\KM\kmcz\11.0";
                    break;
                case "TOU":
                    keyPath = @"Software\KM\kmtou\8.0";
                    break;
                case "FZV8":
                    keyPath = @"Software\KM\kmfz\8.0";
                    break;
                case "HB":
                    keyPath = @"Software\KM\kmhb\9.0";
                    break;
                case "PROV3":
                    keyPath = @"Software\KM\kmjxc\3.0";
                    break;
                case "qfbl":
                    keyPath = @"Software\KM\kmjxc\pro";
                    break;
                case "qfcs":
                    keyPath = @"Software\KM\kmjxc\3.0";
                    break;
                case "kmrt":
                    keyPath = @"Software\KM\kmjxc\std";
                    break;
                case "YYV5":
                    keyPath = @"Software\KM\kmyy\5.0";
                    break;
                case "YYV8":
                    keyPath = @"Software\KM\kmyy\8.0";
                    break;
                case "CY_YS":
                    keyPath = @"Software\KM\kmcy\8.0";
                    break;
                case "CY_MSGC":
                    keyPath = @"Software\KM\kmcy\MSGC";
                    break;
                case "CY_MCBZ":
                    keyPath = @"Software\KM\kmcy\MC";
                    break;
                case "CY_MCPJ":
                    keyPath = @"Software\KM\kmcy\MCDJ";
                    break;
                case "CY_KSF":
                    keyPath = @"Software\KM\kmcy\KSF";
                    break;
                case "YD01":
                case "ADV10":
                    keyPath = @"Software\KM\kmadv\10.0";
                    break;
                case "BLD":
                case "WX":
                case "YY":
                    keyPath = @"Software\KM\BalanceTool";
                    break;
                case "XWZX":
                    keyPath = @"Software\KM\WebPos";
                    break;
                case "BALANCETOOLDIR:XLS":
                case "BALANCETOOLDIR:HMY":
                    keyPath = @"Software\KM\WebPos";
                    break;
                default:
                    keyPath = "";
                    break;
            }

            // An unknown key shows a message and ends the process. The return after
            // Environment.Exit is never reached.
            if (keyPath == "")
            {
                System.Windows.Forms.MessageBox.Show("尚未定义[" + Km_BalanceParm.VsersionSet + "]接口，系统将终止运行！", "提示信息");
                Environment.Exit(Environment.ExitCode);
                return false;
            }
            else if (keyPath == @"Software\KM\BalanceTool" && Km_BalanceParm.merchanId == "" & Km_BalanceParm.VsersionSet == "XLS")
            {
                System.Windows.Forms.MessageBox.Show("云帆产品传秤第一次必须从后台打开,程序将终止!", "提示信息");
                Environment.Exit(Environment.ExitCode);
                return false;
            }
            // This overwrites any KeyPath set by Check_FileDir. For the BALANCETOOLDIR keys, that
            // replaces the BalanceTool path with the WebPos one.
            Km_BalanceParm.KeyPath = keyPath;
            return true;
        }
        /// <summary>
        /// 读存储中的连接信息
        /// </summary>
        /// <returns></returns>
        private bool GetConnectInfo(Km_IniFile ini)
        {
            // Membership test on a slash-delimited list. Wrapping the key in slashes means "ES"
            // does not match inside "/DWES11/", while "BLD" matches "/BLD/".
            if (("/WX/DWCX9/DWES11/DWCZ11/BLD/XWZX/BALANCETOOLDIR:XLS/YY/BALANCETOOLDIR:HMY/").IndexOf("/" + Km_BalanceParm.VsersionSet + "/") >= 0)
            {
                #region Web服务连接
                Km_BalanceParm.DbConnect = false;
                // The web branch sets DbConnect to false and writes the key back to the ini.
                ini.WriteString("app_env", "key", Km_BalanceParm.VsersionSet);
                string wcfaddr = ini.ReadString("app_env", "wcf_addr", "").Trim();
                string webcust = ini.ReadString("app_env", "web_cust", "").Trim();
                Km_WebAddressForm frm = new Km_WebAddressForm();
                // With no stored address, the address dialog must end with Yes. The address is
                // then reread from the ini, not taken from the dialog, and any other result exits
                // with code 0.
                if (wcfaddr == "")
                {
                    frm.ShowDialog();
                    if (frm.DialogResult == DialogResult.Yes)
                    {
                        wcfaddr = ini.ReadString("app_env", "wcf_addr", "").Trim();
                    }
                    else
                    {
                        System.Environment.Exit(0);
                        return false;
                    }
                }
                else
                {
                    // A stored address is checked with CheckUrl together with web_cust. The dialog
                    // is disposed on both outcomes, and a failed check exits.
                    if (!frm.CheckUrl(wcfaddr, webcust))
                    {
                        frm.Dispose();
                        System.Environment.Exit(0);
                        return false;
                    }
                    frm.Dispose();
                }
                // Drops one trailing "/", so "a/" becomes "a" and "a//" becomes "a/".
                if (wcfaddr.Substring(wcfaddr.Length - 1, 1) == "/")
                    wcfaddr = wcfaddr.Substring(0, wcfaddr.Length - 1);
                Km_BalanceParm.WebUrl = wcfaddr;
                Km_BalanceParm.WebCustid = webcust;
                #endregion
            }
            else
            {
                // Server, database and port are read as strings from the key's registry path. Any
                // of them may be empty if the value is missing.
                Km_BalanceParm.SeverNameSet = Km_BalanceDao.GetRegValue(Km_BalanceParm.KeyPath, "SERVERNAME");
                Km_BalanceParm.DatabaseSet = Km_BalanceDao.GetRegValue(Km_BalanceParm.KeyPath, "DATABASE");
                Km_BalanceParm.PortSet = Km_BalanceDao.GetRegValue(Km_BalanceParm.KeyPath, "SERVER_PORT");

                // With remoteaccess set to "1" and the server name exactly "kmjxc", the server
                // name is replaced by server_ip from the same key.
                if (Km_BalanceDao.GetRegValue(Km_BalanceParm.KeyPath, "remoteaccess") == "1" && Km_BalanceParm.SeverNameSet == "kmjxc")
                {
                    Km_BalanceParm.SeverNameSet = Km_BalanceDao.GetRegValue(Km_BalanceParm.KeyPath, "server_ip");
                    Km_Log.WriteLog("启用了远程登录  替换 SeverName");
                }
                Km_Log.WriteLog(" SeverNameSet " + Km_BalanceParm.SeverNameSet);
                Km_Log.WriteLog(" DatabaseSet " + Km_BalanceParm.DatabaseSet);
                Km_Log.WriteLog(" PortSet " + Km_BalanceParm.PortSet);
                // An empty string means the connection succeeded; any other text is the failure
                // reason shown to the user.
                string cnRet= Km_BalanceDao.ConnectTest(Km_BalanceParm.SeverNameSet, Km_BalanceParm.PortSet, Km_BalanceParm.DatabaseSet);
                if (cnRet != "")
                {
                    MessageBox.Show("连接数据库失败！" + cnRet, "提示信息");
                    System.Environment.Exit(0);
                    return false;
                }

                // Each of the three database steps ends the process on failure. DbConnect becomes
                // true only after all three succeed.
                if (!Km_BalanceDao.CreateDbScript())
                {
                    System.Environment.Exit(0);
                    return false;
                }
                if (!Km_BalanceDao.CheckBalanceTransPro())
                {
                    System.Windows.Forms.MessageBox.Show("系统未找到接口参数！无法使用通用传秤小工具.", "提示信息");
                    Environment.Exit(0);
                    return false;
                }
                Km_BalanceParm.DbConnect = true;
            }
            return true;
        }
        /// <summary>
        /// 读ini中的配置
        /// </summary>
        private void GetBalanceParmFromIni(Km_IniFile ini)
        {
            // Every option is kept as a string. Most are "0"/"1" flags, and each default is used
            // when the ini has no entry.
            Km_BalanceParm.NewData = ini.ReadString("app_env", "new_data", "0");
            // Web keys read the fresh-item prefix and amount from [app_sysvar], with defaults "22"
            // and "2". Database keys query the system table and take sys_var_value from the first
            // row, falling back to the same defaults. Only the database values are trimmed.
            if (("/WX/DWCX9/DWES11/DWCZ11/BLD/XWZX/BALANCETOOLDIR:XLS/YY/BALANCETOOLDIR:HMY/").IndexOf("/" + Km_BalanceParm.VsersionSet + "/") >= 0)
            {
                Km_BalanceParm.FreshNo = ini.ReadString("app_sysvar", "pos_plu_freshno", "22");
                Km_BalanceParm.FreshAmt = ini.ReadString("app_sysvar", "pos_plu_freshamt", "2");
            }
            else {
                string fhno="22", famt="2";
               var temp= Km_BalanceDao.GetSystemFresh("pos_plu_freshno");
               if (temp.Rows.Count > 0) {
                   fhno = temp.Rows[0]["sys_var_value"].ToString();
                }

               temp= Km_BalanceDao.GetSystemFresh("pos_plu_freshamt");

               if (temp.Rows.Count > 0) {
                   famt  = temp.Rows[0]["sys_var_value"].ToString();
                }
                Km_BalanceParm.FreshNo = fhno.Trim();
                Km_BalanceParm.FreshAmt = famt.Trim(); 

            }
            Km_BalanceParm.SpecPrice = ini.ReadString("app_env", "bs_specprice", "0");
            Km_BalanceParm.Export18 = ini.ReadString("app_env", "bs_export18", "0");
            Km_BalanceParm.SXM = ini.ReadString("app_env", "bs_cnmsxm", "1");
            Km_BalanceParm.Weight = ini.ReadString("app_env", "bs_defaultweight", "0");
            Km_BalanceParm.PLUFileName = ini.ReadString("app_env", "bs_filename", @"c:\output.txt");
            Km_BalanceParm.FullName = ini.ReadString("app_env", "bs_itemname", "1");
            Km_BalanceParm.Part = ini.ReadString("app_env", "bs_dept", "01");
            Km_BalanceParm.Jing = ini.ReadString("app_env", "bs_anjing", "0");
            Km_BalanceParm.TLD = ini.ReadString("app_env", "tld_balancebyitemcls", "0");
            Km_BalanceParm.AddChoose = ini.ReadString("app_env", "item_add", "0");
            Km_BalanceParm.Print2Label = ini.ReadString("app_env", "print2label", "0");
            Km_BalanceParm.FileBySup = ini.ReadString("app_env", "bs_tofilebysup", "0");
            Km_BalanceParm.BalanceBySup = ini.ReadString("app_env", "bs_toscalebysup", "0");
            Km_BalanceParm.ManyBalances = ini.ReadString("app_env", "manybalances", "1");
            Km_BalanceParm.BalancePrc = ini.ReadString("app_env", "bs_balprc", "0");
            Km_BalanceParm.AutoTrans = ini.ReadString("app_env", "AutoTrans", "0");
            Km_BalanceParm.Interval = ini.ReadString("app_env", "TransInterval", "60");
            Km_BalanceParm.item_zdypluno = ini.ReadString("app_env", "item_zdypluno", "0");
            Km_BalanceParm.Bs_dhplulen5 = ini.ReadString("app_env", "bs_dhplulen5", "0");
            Km_BalanceParm.DWT_Trans = ini.ReadString("app_env", "DWT_Trans", "0");//缺省0：不自动传到电子标签
            Km_BalanceParm.GD_Trans = ini.ReadString("app_env", "GD_Trans", "0");
            Km_BalanceParm.DisPlayScan = ini.ReadString("app_env", "DisPlayScan", "1");
            Km_BalanceParm.AutoCls = ini.ReadString("app_env", "AutoCls", "0");
            // ApiPort defaults to "1014" and ApiBalance to "0". ApiBalance and ProxyBalance also
            // decide in FormClosing whether closing the window only minimizes it.
            Km_BalanceParm.ApiPort = ini.ReadString("app_env", "ApiPort", "1014");
            Km_BalanceParm.ApiBalance = ini.ReadString("app_env", "ApiBalance", "0");
            Km_BalanceParm.ProxyBalance = ini.ReadString("app_env", "ProxyBalance", "0");
            Km_BalanceParm.LSM3Mode = ini.ReadString("app_env", "LSM3Mode", "0");

            // ProxyFlag "1" and "2" each pick their own host and password; any other value,
            // including the default "3", picks the third pair. An ini ProxyUrl then replaces only
            // the host, so the password always follows the flag.
            var ProxyFlag = ini.ReadString("app_env", "ProxyFlag", "3");
            if (ProxyFlag == "1")
            {
                Km_BalanceParm.ProxyUrl = "192.168.239.78";
                Km_BalanceParm.ProxyPwd = "PROXY_PASSWORD_1";
            }
            else if (ProxyFlag == "2") //内网地址
            {
                Km_BalanceParm.ProxyUrl = "mq-internal.example";
                Km_BalanceParm.ProxyPwd = "PROXY_PASSWORD_2";
            }
            else
            {
                Km_BalanceParm.ProxyUrl = "mq.example";
                Km_BalanceParm.ProxyPwd = "PROXY_PASSWORD_3";
            }
            Km_BalanceParm.ProxyUrl = ini.ReadString("app_env", "ProxyUrl", Km_BalanceParm.ProxyUrl);
            // When the stored value is empty, the ini entry is reset to "0", but Bs_dhplulen5
            // stays empty for this run.
            if (string.IsNullOrEmpty(Km_BalanceParm.Bs_dhplulen5)) {
                ini.WriteString("app_env", "bs_dhplulen5", "0");
            }

            // The branch number source depends on the key. ES11, CZ11 and CX9 read branchno from
            // the registry, default "000001". The web keys read bs_branchno from the ini and may
            // stay empty. All others read the ini, then for the listed database keys fall back to
            // g_branch_no, and finally to "00".
            if (Km_BalanceParm.VsersionSet == "ES11" || Km_BalanceParm.VsersionSet == "CZ11" || Km_BalanceParm.VsersionSet == "CX9")
            {
                Km_BalanceParm.Branch = Km_BalanceDao.GetRegValue(Km_BalanceParm.KeyPath, "branchno");
                if (string.IsNullOrWhiteSpace(Km_BalanceParm.Branch)) {
                    Km_BalanceParm.Branch = "000001";
                }
            }
            else if (("/BALANCETOOLDIR:XLS/WX/YY/BALANCETOOLDIR:HMY/BLD/").Contains("/" + Km_BalanceParm.VsersionSet + "/"))
            {
                Km_BalanceParm.Branch = ini.ReadString("app_env", "bs_branchno", "");
            }
            else
            {
                Km_BalanceParm.Branch = ini.ReadString("app_env", "bs_branchno", "");
                if (string.IsNullOrEmpty(Km_BalanceParm.Branch))
                {
                    if (("/PRO/ZY9/TOU/ZY/FZV8/ES/HB/ADV/ADV9/ADV10/YD01/").Contains("/" + Km_BalanceParm.VsersionSet + "/"))
                    {
                        Km_BalanceParm.Branch = Km_BalanceDao.GetSystemVar("g_branch_no");
                        if (string.IsNullOrEmpty(Km_BalanceParm.Branch))
                            Km_BalanceParm.Branch = "00";
                    }
                    else
                        Km_BalanceParm.Branch = "00";
                }

            }

        }
        /// <summary>保存自定义选项
        /// 
        /// </summary>
        public void SaveDataFather()
        {
            // page3 is created in AddTabPage, so this works only after the tabs are built. page1's
            // save event is routed here.
            page3.SaveData();
        }
        /// <summary>
        /// 在父窗体预留方法，用于接收委托方法返回值，同时显示在底部状态栏
        /// </summary>
        /// <param name="info">返回值</param>
        public void DisPlayMsgFather(string info, bool flag)
        {
            // true shows info in the bottom label and false clears and hides it. Until the first
            // call, the label keeps its designer text.
            if (flag)
            {
                this.lb_ApiAddress.Text = info; 
                this.lb_ApiAddress.Visible = true;
            }
            else {
                this.lb_ApiAddress.Text = "";
                this.lb_ApiAddress.Visible = false;
            }
        }
        /// <summary>最小化一处窗体到任务栏右下角
        /// 
        /// </summary>
        private void Km_BalanceForm_SizeChanged(object sender, EventArgs e)
        {
            // A minimized window leaves the taskbar and shows the tray icon. Other states hide the
            // icon but do not restore ShowInTaskbar; notifyIcon1_DoubleClick does that.
            if (WindowState == System.Windows.Forms.FormWindowState.Minimized)
            {
                ShowInTaskbar = false;
                this.notifyIcon1.Visible = true;
            }
            else
            {
                notifyIcon1.Visible = false;
            }
        }

        /*---- 文件保存区 ----*/
        public void Check_FileDir()
        {
            // Web keys take FileDir from BalanceToolDir under the BalanceTool key. Otherwise it
            // comes from posFullName under WebPos, cut before the executable name. If the name
            // starts at index 5, Substring keeps the first 4 characters, dropping the separator as
            // well. Failing both, the current directory is used.
            if (Km_BalanceParm.VsersionSet == "BLD" || Km_BalanceParm.VsersionSet == "WX" || Km_BalanceParm.VsersionSet == "XWZX" || Km_BalanceParm.VsersionSet == "YY")
            {
                Km_BalanceParm.KeyPath = "Software\\KM\\BalanceTool";
                Km_BalanceParm.FileDir = Km_BalanceDao.GetRegValue(Km_BalanceParm.KeyPath, "BalanceToolDir");
                if (string.IsNullOrWhiteSpace(Km_BalanceParm.FileDir))
                {
                    Km_BalanceParm.FileDir = Km_BalanceDao.GetRegValue("Software\\KM\\WebPos", "posFullName");
                    if (Km_BalanceParm.FileDir.ToUpper().IndexOf("KMSHOP_POS.EXE") > 0)
                        Km_BalanceParm.FileDir = Km_BalanceParm.FileDir.Substring(0, Km_BalanceParm.FileDir.ToUpper().IndexOf("KMSHOP_POS.EXE") - 1);
                }
                if (string.IsNullOrWhiteSpace(Km_BalanceParm.FileDir))
                {
                    Km_BalanceParm.FileDir = Environment.CurrentDirectory;
                }
            }
            else if (Km_BalanceParm.VsersionSet == "XWZX")
            {
                Km_BalanceParm.FileDir = Km_BalanceDao.GetRegValue("Software\\KM\\WebPos", "posFullName");
                if (Km_BalanceParm.FileDir.ToUpper().IndexOf("KMSHOP_POS.EXE") > 0)
                    Km_BalanceParm.FileDir = Km_BalanceParm.FileDir.Substring(0, Km_BalanceParm.FileDir.ToUpper().IndexOf("KMSHOP_POS.EXE") - 1);
                if (string.IsNullOrWhiteSpace(Km_BalanceParm.FileDir))
                {
                    Km_BalanceParm.FileDir = Environment.CurrentDirectory;
                }
            }
            else if (Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:XLS" || Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:HMY")
            {
                Km_BalanceParm.KeyPath = "Software\\KM\\BalanceTool";
                Km_BalanceParm.FileDir = Km_BalanceDao.GetRegValue(Km_BalanceParm.KeyPath, "BalanceToolDir");
            }
            // For keys not matched above, FileDir is still the startup folder. IniFileName is
            // rebuilt from the chosen directory, so ini files created afterwards point there.
            Directory.SetCurrentDirectory(Km_BalanceParm.FileDir);
            Km_Log.WriteLog("路径: " + Km_BalanceParm.FileDir);
            Km_BalanceParm.IniFileName = Km_BalanceParm.FileDir + "\\balance.ini";
        }




        /// <summary>
        /// Reverses Km_BalanceForm_SizeChanged: it restores the window, brings it forward and puts
        /// it back on the taskbar.
        /// </summary>
        private void notifyIcon1_DoubleClick(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Normal;
            this.Activate();
            this.ShowInTaskbar = true;
            
        }
        /// <summary>
        /// Lists processes with the same name as this one and kills all but the current id. The
        /// first exception, for example from an exited or protected process, is logged and skips
        /// the remaining kills.
        /// </summary>
        public void CheckOneTool() {
            try
            {
                Process current = Process.GetCurrentProcess();
                Process[] process = Process.GetProcessesByName(current.ProcessName);
                if (process.Length > 1)
                {
                    foreach (var p in process)
                    {
                        if (p.Id != current.Id)
                        {
                            p.Kill();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Km_Log.WriteLog("检测多开进程发生异常:" + ex.Message);
            }
        }

        private void Km_BalanceForm_FormClosing(object sender, FormClosingEventArgs e)
        {
           
            // Applies only to user-initiated closing and only when ApiBalance or ProxyBalance is
            // "1". Without _CloseFlag the close is cancelled and the window minimizes to the tray,
            // so the service keeps running. Other close reasons pass through unchanged.
            if (e.CloseReason == CloseReason.UserClosing)
                if (Km_BalanceParm.ApiBalance == "1" || Km_BalanceParm.ProxyBalance == "1")
                 
                    if (!this._CloseFlag)
                    {
                        e.Cancel = true;
                        WindowState = FormWindowState.Minimized;
                    }
                    else {
                        e.Cancel = false;
                    }

            
        }

        private void cms_close_Click(object sender, EventArgs e)
        {
            // page2's CloseMessage runs first. The flag must be set before Close so that
            // FormClosing lets the close through instead of minimizing.
            this.page2.CloseMessage();
            _CloseFlag = true;
            this.Close();
        }
         
    }
}
