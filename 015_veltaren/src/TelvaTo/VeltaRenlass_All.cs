/*
 * Turns a DataTable of goods into product lists for two kinds of scale, each a VeltaRenlass
 * subclass that overrides the same hooks. Km_intelligence keeps one server address in an INI file
 * and maps each row to an IntelligenceItem. It then either posts the list as JSON to that server
 * or writes it to the PLU file. Km_Ls2x keeps up to 200 numbered scale sections in its own INI
 * file, with per-address supplier, class and memo values in the shared INI file. Its transfer
 * writes a tab-separated PLU file plus hot-key and note files per chunk of rows, and runs
 * AclasSDKConsole.exe on them for each selected, reachable scale. Both read their settings from
 * Km_BalanceParm and report through Messages and ErrCollention.
 */
using veltaren;
using veltaren.TelvaTo;
using veltaren.Model;
using Km_ProxyBalance;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace veltaren.TelvaTo
{

    /// <summary>
    /// 智能识别秤传称类
    /// </summary>
    public class Km_intelligence : VeltaRenlass
    {
        /// <summary>
        /// The text before "*" is copied into IPModle.BalanceType by GetIpByIniFile.
        /// </summary>
        public static string BalanceType = "1880:智能识别秤*Km_intelligence";
        /// <summary>
        ///  设置默认的IP
        /// </summary>
        public override void IniDefaultStr()
        {
            // Balance_Trans re-reads this same path, so the url key written here is the one used
            // for posting.
            DefaultIpFile = Km_BalanceParm.FileDir + "\\intelligence.ini";
            DefaultPlu = Km_BalanceParm.FileDir + "\\output.txt";
            DefaultMemo = "配置文件需要设置服务器地址格式为例如:url=http://192.168.0.1,配置文件：" + DefaultIpFile;
            DefaultNotes = "此秤需要先填写服务器地址才能使用！";
            ShowIniFile = true;
            // A missing file is created with an empty url under [CONFIG]. IpIniStr mirrors that
            // text so SetIpToIniFile can later save the edited version back.
            if (!File.Exists(DefaultIpFile))
            {
                StreamWriter SW = new StreamWriter(new FileStream(DefaultIpFile, FileMode.Create, FileAccess.ReadWrite));
                string strTemp = "[CONFIG]" + "\r\n";
                strTemp += "url=";
                SW.Write(strTemp);
                SW.Flush();
                SW.Close();
                IpIniStr = strTemp;
            }
            else
            {
                // For an existing file IpIniStr is rebuilt from the url key alone, so any other
                // keys in the file are not carried into it.
                Km_IniFile IpIni = new Km_IniFile(DefaultIpFile);
                IpIniStr = "[CONFIG]" + "\r\n";
                IpIniStr += "url=" + IpIni.ReadString("CONFIG", "url", "");
            }
        }
        /// <summary>
        /// ipLIst is ignored. The file is truncated and rewritten with the raw INI text held by the
        /// factory's current balance object.
        /// </summary>
        public override void SetIpToIniFile(List<IPModle> ipLIst)
        {
            StreamWriter SW = new StreamWriter(new FileStream(DefaultIpFile, FileMode.Create, FileAccess.ReadWrite));
            SW.Write(Km_Balance_Factory.balance.IpIniStr);
            SW.Flush();
            SW.Close();
        }
        /// <summary>
        /// 智能识别秤只有服务器地址：地址已填时作为一台已选的秤返回，传称循环才会调用 Balance_Trans
        /// </summary>
        public override List<IPModle> GetIpByIniFile()
        {
            List<IPModle> list = new List<IPModle>();
            string url = new Km_IniFile(DefaultIpFile).ReadString("CONFIG", "url", "");
            // A blank url yields an empty list, so this scale has no selected address.
            if (!string.IsNullOrWhiteSpace(url))
                list.Add(new IPModle { IsChoose = "1", IPAddress = url, Port = "", BalanceName = "1880", BalanceType = BalanceType.Substring(0, BalanceType.IndexOf("*")) });
            return list;
        }
        /// <summary>
        /// 传称到智能识别秤
        /// </summary>
        /// <param name="dt">商品数据</param>
        /// <returns></returns>
        public override int Balance_Trans(DataTable dt)
        {
            // A new result object is made per call, and every exit path passes it to
            // ListBalanceResult.
            BalanceResult = new RespBalanceResult();
            if (dt.Rows.Count <= 0)
            {

                Messages = "没有商品数据！";
                ErrCollention(Messages);
                BalanceResult.Message = Messages;
                BalanceResult.Status = -1;
                ListBalanceResult(BalanceResult);
                return -1;
            }
            // The url is read again on each transfer, so an edited address takes effect without
            // calling IniDefaultStr again.
            Km_IniFile IpIni = new Km_IniFile(Km_BalanceParm.FileDir + "\\intelligence.ini");
            string url = IpIni.ReadString("CONFIG", "url", "");
            if (string.IsNullOrWhiteSpace(url))
            {
                Messages = "请输入地址！";
                ErrCollention(Messages);
                BalanceResult.Message = Messages;
                BalanceResult.Status = -1;
                ListBalanceResult(BalanceResult);
                return -1;
            }

            List<IntelligenceItem> tmps = new List<IntelligenceItem>();
            foreach (DataRow dr in dt.Rows)
            {
                IntelligenceItem t = new IntelligenceItem();
                t.plu_code = dr["item_subno"].ToString(); //PLU,可能编码具有最大长度
                // The special price is used only when the SpecPrice setting is "1" and spec_price
                // is nonzero. Otherwise sale_price is used.
                if (dr["spec_price"] == null || Km_ConverHelper.ToDecimal(dr["spec_price"]) == 0 || Km_BalanceParm.SpecPrice != "1")
                {
                    // The price is rounded to two decimals, then turned into cents. Math.Round on
                    // decimal rounds halves to even, so 2.345 becomes 2.34, then 234, and 3.5
                    // becomes 350.
                    t.price = Km_ConverHelper.ToInt64(Math.Round(Km_ConverHelper.ToDecimal(dr["sale_price"]), 2) * 100);//商品售价（整数，以分为单位）
                }
                else
                {
                    t.price = Km_ConverHelper.ToInt64(Math.Round(Km_ConverHelper.ToDecimal(dr["spec_price"]), 2) * 100);//商品售价（整数，以分为单位）
                }
                // Only weighing "1" marks a price per weight (0). Any other value, empty included,
                // prices per item (1).
                if (dr["weighing"].ToString() == "1")
                {
                    t.price_unit = 0;   //重量单价
                }
                else {
                    t.price_unit = 1;    //商品计价单位
                }
                // FullName "1" sends item_name; any other value sends item_subname.
                if (Km_BalanceParm.FullName == "1")
                {
                    t.name = dr["item_name"].ToString(); ; //商品名称
                }
                else
                {
                    t.name = dr["item_subname"].ToString(); ; //商品名称
                }
                t.stock = 0; //商品库存
                t.category = dr["item_clsname"].ToString(); //商品分类名
                tmps.Add(t);
            }
            string sendJson = JsonConvert.SerializeObject(tmps);
            url += "/erp/sync";

            string retMessage = Km_HttpHelper.SendPost(url, "POST", sendJson, "application/json");
            // An empty or whitespace reply falls through to success. Only a parsed status of 1 is
            // treated as a failure.
            if (!string.IsNullOrWhiteSpace(retMessage))
            {
                // A reply without a status field deserializes with status 0, which counts as
                // success.
                IntelligenceRet reply = (IntelligenceRet)JsonConvert.DeserializeObject(retMessage, typeof(IntelligenceRet));
                if (reply.status == 1)
                {
                    Messages = reply.message;
                    ErrCollention(Messages);
                    BalanceResult.Message = Messages;
                    BalanceResult.Status = -1;
                    ListBalanceResult(BalanceResult);
                    return -1;
                }
            }
            BalanceResult.Message = "传称成功！";
            BalanceResult.Status = 1;
            ListBalanceResult(BalanceResult);
            return 1;
        }
        /// <summary>
        /// 生成智能识别秤的PLU文件
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        public override bool Balance_Exp(DataTable dt, IPModle mode = null)
        {
            // Unlike Balance_Trans, this path returns false without filling BalanceResult.
            if (dt.Rows.Count <= 0)
            {
                Messages = "没有商品数据！";
                ErrCollention(Messages);
                return false;
            }

            // The row-to-item mapping matches Balance_Trans line for line; change both together or
            // the file and the upload will differ.
            List<IntelligenceItem> tmps = new List<IntelligenceItem>();
            foreach (DataRow dr in dt.Rows)
            {
                IntelligenceItem t = new IntelligenceItem();
                t.plu_code = dr["item_subno"].ToString(); //PLU,可能编码具有最大长度
                if (dr["spec_price"] == null || Km_ConverHelper.ToDecimal(dr["spec_price"]) == 0 || Km_BalanceParm.SpecPrice != "1")
                {
                    t.price = Km_ConverHelper.ToInt64(Math.Round(Km_ConverHelper.ToDecimal(dr["sale_price"]), 2) * 100);//商品售价（整数，以分为单位）
                }
                else
                {
                    t.price = Km_ConverHelper.ToInt64(Math.Round(Km_ConverHelper.ToDecimal(dr["spec_price"]), 2) * 100);//商品售价（整数，以分为单位）
                }
                if (dr["weighing"].ToString() == "1")
                {
                    t.price_unit = 0;   //重量单价
                }
                else
                {
                    t.price_unit = 1;    //商品计价单位
                }
                if (Km_BalanceParm.FullName == "1")
                {
                    t.name = dr["item_name"].ToString(); ; //商品名称
                }
                else
                {
                    t.name = dr["item_subname"].ToString(); ; //商品名称
                }
                t.stock = 0; //商品库存
                t.category = dr["item_clsname"].ToString(); //商品分类名
                tmps.Add(t);
            }
            string sendJson = JsonConvert.SerializeObject(tmps);
            // The JSON array goes to Km_BalanceParm.PLUFileName rather than DefaultPlu.
            Writefile(Km_BalanceParm.PLUFileName, sendJson);
            return true;

        }

    }
    /// <summary>
    /// 智能识别秤上传对象
    /// </summary>
    public class IntelligenceItem
    {
        /// <summary>
        /// PLU,可能编码具有最大长度
        /// </summary>
        public string plu_code { get; set; }
        /// <summary>
        /// 商品名称,对应小票纸打印内容
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 商品售价（整数，以分为单位）
        /// </summary>
        public long price { get; set; }
        /// <summary>
        /// 单位（0：重量单价；1：商品计价单位）
        /// </summary>
        public int price_unit { get; set; }
        /// <summary>
        /// 商品库存,未开发
        /// </summary>
        public decimal stock { get; set; }
        /// <summary>
        /// 商品分类,显示大类
        /// </summary>
        public string category { get; set; }
    }
    /// <summary>
    /// 智能识别返回对象
    /// </summary>
    public class IntelligenceRet
    {
        /// <summary>
        /// Balance_Trans treats 1 as failure and shows message; every other value counts as
        /// success.
        /// </summary>
        public int status { get; set; }
        public string message { get; set; }
    }
    /// <summary>
    /// 台顶尖LS台秤 
    /// </summary>
    public class Km_Ls2x : VeltaRenlass
    {
        /// <summary>
        /// The text before "*" is the type key. It fills IPModle.BalanceType, names the section in
        /// the shared INI file, and filters addresses in Balance_Trans.
        /// </summary>
        public static string BalanceType = "*";

        public override void IniDefaultStr()
        {
            // This file holds numbered sections, each with IP, PORT and configs keys.
            DefaultIpFile = Km_BalanceParm.FileDir + "\\DJ-LS2X.ini";
            AllIpFile = "";
            DefaultPlu = "";
            DefaultMemo = "本款秤支持直接传秤，配置文件 " + DefaultIpFile;
            DefaultNotes = "请确认程序根目录下有文件（AclasSDKConsole.exe，AclasSDK.dll）多台秤时，增加多个ip即可";
        }

        public override List<IPModle> GetIpByIniFile()
        {
            Km_IniFile IpIni = new Km_IniFile(DefaultIpFile);
            Km_IniFile iniFile = new Km_IniFile(Km_BalanceParm.IniFileName);
            List<IPModle> listBalancIp = new List<IPModle>();
            // A missing file is seeded with sections 1 and 2 on port 5003. configs is read back as
            // IsChoose, so only section 1 ("1") counts as selected, not section 2 ("2").
            if (!File.Exists(DefaultIpFile))
            {
                IpIni.WriteString("CONFIG", "version", "1");  
                IpIni.WriteString("1", "configs", "1");
                IpIni.WriteString("1", "PORT", "5003");
                IpIni.WriteString("1", "IP", "192.168.252.123");
                IpIni.WriteString("2", "configs", "2");
                IpIni.WriteString("2", "PORT", "5003");
                IpIni.WriteString("2", "IP","192.168.252.124");

            }
            if (File.Exists(DefaultIpFile))
            {
                
                // Sections 1 to 200 are scanned, and gaps are allowed because a section with a
                // blank IP is skipped. The section number becomes BalanceName.
                int balanceCount = 200;
                for (int i = 1; i <= balanceCount; i++)
                {
                    string ip = IpIni.ReadString(i.ToString(), "IP", "");
                    // A section without configs defaults to "0", i.e. not selected.
                    string status = IpIni.ReadString(i.ToString(), "configs", "0");
                    if (ip != "")
                    {
                        IPModle IPAddress = new IPModle();
                        IPAddress.IsChoose = status;
                        IPAddress.IPAddress = ip;
                        IPAddress.Port = IpIni.ReadString(i.ToString(), "PORT", "");
                        IPAddress.BalanceName = i.ToString();
                        IPAddress.BalanceType = BalanceType.Substring(0, BalanceType.IndexOf("*"));
                        // Supplier, class and memo are keyed by IP plus a suffix, so two sections
                        // with the same IP share these values.
                        IPAddress.SupNo = iniFile.ReadString(BalanceType.Substring(0, BalanceType.IndexOf("*")), ip + "SUP", "");
                        IPAddress.ClassNo = iniFile.ReadString(BalanceType.Substring(0, BalanceType.IndexOf("*")), ip + "CLS", "");
                        IPAddress.Memo = iniFile.ReadString(BalanceType.Substring(0, BalanceType.IndexOf("*")), ip + "memo", "");
                        listBalancIp.Add(IPAddress);
                    }
                }
            }
            return listBalancIp;
        }

        public override void SetIpToIniFile(List<IPModle> ipLIst)
        {
            // An empty or null list deletes the file; the next GetIpByIniFile then writes the two
            // default sections again.
            if (ipLIst == null || ipLIst.Count == 0)
            {
               File.Delete(DefaultIpFile);
               return;
            }
            Km_IniFile IpIni = new Km_IniFile(DefaultIpFile);
            Km_IniFile iniFile = new Km_IniFile(Km_BalanceParm.IniFileName);
            // Sections are renumbered from 1 in list order. Sections numbered higher than the list
            // count have their IP cleared, so they are left out on the next load.
            for (int j = ipLIst.Count + 1; j <= 200; j++)
            {
                if (IpIni.ReadString(j.ToString(), "IP", "") != "")
                    IpIni.WriteString(j.ToString(), "IP", "");
            }
            // Model i goes to section i+1, and its extra values go to the shared INI file keyed by
            // its IP.
            for (int i = 0; i < ipLIst.Count; i++)
            {
                IPModle model = ipLIst[i];
                IpIni.WriteString((i + 1).ToString(), "configs", model.IsChoose);
                IpIni.WriteString((i + 1).ToString(), "IP", model.IPAddress);
                IpIni.WriteString((i + 1).ToString(), "PORT", model.Port);
                iniFile.WriteString(BalanceType.Substring(0, BalanceType.IndexOf("*")), model.IPAddress + "SUP", model.SupNo);
                iniFile.WriteString(BalanceType.Substring(0, BalanceType.IndexOf("*")), model.IPAddress + "CLS", model.ClassNo);
                iniFile.WriteString(BalanceType.Substring(0, BalanceType.IndexOf("*")), model.IPAddress + "memo",model.Memo);  
            }
        }
        public override int Balance_Trans(DataTable dt)
        {
            // Both files must sit in FileDir, or -1 is returned before any scale is touched.
            if (!File.Exists(Km_BalanceParm.FileDir + "\\AclasSDKConsole.exe"))
            {
                Messages = Km_BalanceParm.FileDir + "\\AclasSDKConsole.exe不存在系统请检查!";
                ErrCollention(Messages);
                return -1;
            }
            if (!File.Exists(Km_BalanceParm.FileDir + "\\AclasSDK.dll"))
            {
                Messages = Km_BalanceParm.FileDir + "\\AclasSDK.dll不存在系统请检查!";
                ErrCollention(Messages);
                return -1;
            }
            int range = 0; //将商品列表切割成多少份
            int total = 0; //计数
            for (int i = 0; i < Km_BalanceParm.ListIPAddress.Count; i++)   //循环ip地址
            {
                // Only addresses marked "1" whose type key matches this class are sent to.
                if (Km_BalanceParm.ListIPAddress[i].IsChoose == "1" && Km_BalanceParm.ListIPAddress[i].BalanceType == BalanceType.Substring(0, BalanceType.IndexOf("*")))
                {
                    string myIp = Km_BalanceParm.ListIPAddress[i].IPAddress;//秤ip
                    // Host strings that Uri.CheckHostName rejects are logged and skipped.
                    if (Uri.CheckHostName(myIp) == UriHostNameType.Unknown)
                    {
                        Km_Log.WriteLog("[IP:" + myIp + "]地址无效,传称操作跳过此称！", "");
                        continue;
                    }
                    if (!PingIp(myIp))
                    {
                        // The message box appears only when none of AutoTrans, DWT_Trans and
                        // GD_Trans is "1". The skip is always logged.
                        if (Km_BalanceParm.AutoTrans != "1" && Km_BalanceParm.DWT_Trans != "1" && Km_BalanceParm.GD_Trans != "1")
                        {
                            MessageBox.Show("[IP:" + myIp + "]ping不通,传称操作将跳过此称！", "提示信息");
                        }
                        Km_Log.WriteLog("[IP:" + myIp + "]ping不通,传称操作跳过此称！", "");
                        continue;
                    }
                    else
                    {
                        // Rows are sent in chunks from offset 0 in steps of 200. The chunk count
                        // is rows/200+1: 450 rows gives offsets 0, 200 and 400, and so do 400
                        // rows.
                        range = dt.Rows.Count / 200 + 1;
                        for (total = 0; total < range; total++)
                        {
                            // Each chunk rewrites the same PLU, hot-key and note files, and the
                            // console runs that follow read them, with fixed sleeps between runs.
                            DataTable dtParm = DtSelectTop(total * 200, dt);
                            Balance_Exp(dtParm, Km_BalanceParm.ListIPAddress[i]);
                            // The PLU file is sent as Unicode. The hot-key file below is sent as
                            // Ansi, from the fixed paths Balance_Exp writes.
                            VeltaRenlass.RunExeByProcess("AclasSDKConsole.exe", "-h " + myIp + " -t Down -n \"" + Km_BalanceParm.PLUFileName + "\" -b PLU -f Unicode", @"", true, false);
                            Thread.Sleep(5000);
                            
                            // HotKey must be exactly "YES" for the hot-key file to be sent.
                            if (Km_BalanceParm.HotKey == "YES")
                            {
                                VeltaRenlass.RunExeByProcess(@"AclasSDKConsole.exe", "-h " + myIp + " -t Down -b HotKey -n  \"C:\\HotKey.txt\" -f Ansi", "", true, false);
                                Thread.Sleep(3000);
                            }

                            // The note file is always sent, even when no item_component column
                            // exists and it holds only its header.
                            VeltaRenlass.RunExeByProcess(@"AclasSDKConsole.exe", "-h " + myIp + " -t Down -b Note1 -n \"C:\\Note1.txt\" ", "", true, false); //C:\Note1.txt
                            Thread.Sleep(2000);

                        }
                    }
                }
                //继续循坏执行下一个ip
            }   //循环ip地址
            // 1 is returned even if every address was skipped.
            Messages = "传称完成！";
            return 1;
        }
        /// <summary>
        /// Returns true when at least one process has this name; GetProcessesByName matches names
        /// given without ".exe".
        /// </summary>
        public bool IsRuning(string exeName)
        {
            bool IsRuning = false;
            var procList = Process.GetProcessesByName(exeName).ToList();
            if (procList.Count > 0)
            {
                IsRuning = true;
            }
            return IsRuning;
        }
        public override bool Balance_Exp(DataTable dt,IPModle mode = null)
        {

            DataRow[] rows = GetFilterRows(dt, mode);
            //生成plu.txt、HotKey.txt 和 Note1.txt
            string HotKeyName = "C:\\HotKey.txt";//HotKey.txt
            string Note1Name = "C:\\Note1.txt";//Note1.txt
            // Only when dt has an item_component column do rows go into the note file.
            bool isHaveComponents = false;
            if (dt.Columns.Contains("item_component")) {
                isHaveComponents = true;
            }
            StringBuilder sbFileContent = new StringBuilder();  //文件内容拼接
            StringBuilder sbPluContent = new StringBuilder();
            StringBuilder sbHotKeyContent = new StringBuilder();
            // Each record below must add one value per header column in this order, tab separated.
            // The positions noted below follow this header.
            sbFileContent.AppendLine("ID\tItemCode\tDepartmentID\tGroupID\tName1\tName2\tName3\tPrice\tUnitID\tBarcodeType1\tBarcodeType2\tLabel1ID\tLabel2ID\tProducedDate\tFreshnessDate\tValidDate\tPackageType\tPackageWeight\tPackagePrice\tPackageRange\tPackageDays\tPackageHours\tText1ID\tText2ID\tText3ID\tText4ID\tText5ID\tText6ID\tText7ID\tText8ID\tDiscountID\tDiscountRate\tHalfDiscount\tQuarterDiscount\tTareID\tTareValue\tIceID\tICEValue\tOriginID\tTraceabilityID\tLimitPrice\tTax1\tTax2\tTax3\tTax4\tFlag1\tFlag2\tFlag3\tProducedDateRule\tFreshnessDateFrom\tValidDateFrom\tPackageDateFrom\tSpeedCode\tPosition1\tSalesCategory\tDiscountBeginTime\tDiscountEndTime\tDiscountPrice\tDiscountFlag\tMemberPrice\t");
            sbHotKeyContent.AppendLine("ButtonIndex\tButtonValue");
            sbPluContent.AppendLine("PLUID\tValue");
            int i = 0;
            foreach (DataRow dr in rows)
            {
                // Rows whose auto_flag is not "1" are left out of all three files.
                if (dr["auto_flag"].ToString() != "1")
                {
                    continue;
                }
                i++;
                // i counts written rows, so hot keys go only to the first 224 written rows with a
                // nonempty item_subno.
                if (i <= 224 && dr["item_subno"].ToString() != "")
                {
                    sbHotKeyContent.AppendLine(Km_ConverHelper.ToInt64(dr["flow_id"].ToString()).ToString() + "\t" + dr["item_subno"].ToString());  //快捷键序号+编码
                }
                if (isHaveComponents) { 
                    sbPluContent.AppendLine(Km_ConverHelper.ToInt64(dr["flow_id"].ToString()).ToString() + "\t" + dr["item_component"].ToString());  //快捷键序号+编码
                }

                string pluno = dr["item_subno"].ToString(); //商品编号
                // ID column: id when it is 1 or more, else the last six characters of item_subno,
                // e.g. "2001234567" gives "234567" and "12345" stays whole.
                if (Km_ConverHelper.ToInt64(dr["id"].ToString()) >= 1)
                {
                    sbFileContent.Append(dr["id"].ToString() + "\t");//pluid 商品关键字ID
                }
                else
                {
                    if (pluno.Length > 6)
                    {
                        sbFileContent.Append(pluno.Substring(pluno.Length - 6, 6) + "\t");    //PLUNO 商品编码
                    }
                    else
                    {
                        sbFileContent.Append(pluno + "\t");    //PLUNO 商品编码
                    }

                }
                // ItemCode column: item_subno when SXM is "1", otherwise id.
                if (Km_BalanceParm.SXM == "1")
                {
                    sbFileContent.Append(pluno + "\t");
                }
                else
                {
                    sbFileContent.Append(dr["id"].ToString() + "\t");    //PLUNO 商品编码
                }

                // DepartmentID is padded to width two, so "5" becomes " 5".
                sbFileContent.Append(Km_BalanceParm.FreshNo.PadLeft(2, ' ') + "\t");    //DepartmentID 部门
                sbFileContent.Append("0\t");    //GROUPiD 组 
                // Name1, then two empty fields for Name2 and Name3.
                sbFileContent.Append(dr["item_name"].ToString() + "\t\t\t");   //商品名称
                string price = null;
                if (dr["spec_price"] == null || Km_ConverHelper.ToDecimal(dr["spec_price"]) == 0 || Km_BalanceParm.SpecPrice != "1")
                {
                    // Halves round to even before formatting, so 12.345 gives "12.34", and 5 gives
                    // "5.00".
                    price = (Math.Round(Km_ConverHelper.ToDecimal(dr["sale_price"]), 2).ToString("######0.00"));   //价格
                }
                else
                {

                    price = (Math.Round(Km_ConverHelper.ToDecimal(dr["spec_price"]), 2).ToString("######0.00"));   //价格
                }
                sbFileContent.Append(price + "\t");   //价格
                // UnitID is "4" when unit converts to 0; any other value is written as its raw
                // text.
                if (Km_ConverHelper.ToInt64(dr["unit"].ToString()) == 0)
                {
                    sbFileContent.Append("4" + "\t");
                }
                else
                {
                    sbFileContent.Append(dr["unit"].ToString() + "\t");   //单位  目前 1商品条码 3多品种条码 4无条码 0曰期input2
                }

                // BarcodeType1 is bartype or "12" when blank, followed by BarcodeType2 0, Label1ID
                // 1 and Label2ID 0.
                sbFileContent.Append((dr["bartype"].ToString() == "" ? "12" : dr["bartype"].ToString()) + "\t0\t1\t0\t");  //符号1 1代表EAN13贴图，-1不贴图
                // ProducedDate is the current time, then FreshnessDate 0.
                sbFileContent.Append(System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "\t0\t"); //当前时间
                // ValidDate takes valid_days, then PackageType 0.
                sbFileContent.Append(dr["valid_days"].ToString() + "\t0\t");  //有效日期=0  有效  /当前时间+dr["validday"]
                sbFileContent.Append("0\t0\t");  //包装日期时间格式
                // After PackageWeight and PackagePrice (both 0), PackageRange takes packerror, or
                // 0 when blank.
                sbFileContent.Append((dr["packerror"].ToString() == "" ? "0" : dr["packerror"].ToString()) + "\t");  //savinval 包装误差保存间隔
                sbFileContent.Append("0\t0\t");   //包装数量 包装范围  unit==0
                sbFileContent.Append("0\t0\t0\t0\t0\t0\t0\t0\t");  //文本1-8  
                sbFileContent.Append("0\t0\t0\t0\t");  //打折类别 打折率 半打折 1/4打折
                // TareID takes tare, or 0 when blank, and the ten zeros fill TareValue through
                // Tax4.
                sbFileContent.Append((dr["tare"].ToString() == "" ? "0" : dr["tare"].ToString()) + "\t0\t0\t0\t0\t0\t0\t0\t0\t0\t0\t"); //TareID皮号 TareValue皮重 IceID IceValue OriginID TraceabilityID LimitPrice 其他参数

                // Flag1 is 1 when BalancePrc is "1", else 0; Flag2 is 20 and Flag3 is 1.
                if (Km_BalanceParm.BalancePrc == "1")
                {
                    sbFileContent.Append("1\t20\t1\t");  //打印单数 20张（打印机份数）同种商品连续打印次数
                }
                else {
                    sbFileContent.Append("0\t20\t1\t");  //打印单数 20张（打印机份数）同种商品连续打印次数
                }
                // ProducedDateRule through SalesCategory, with ValidDateFrom 1 and the rest 0.
                sbFileContent.Append("0\t0\t1\t0\t0\t0\t0\t");   //打印标签1 标签2 打印小票份数 价格符号 重量符号 价格符号 重量符号
                // DiscountBeginTime and DiscountEndTime are both today's date.
                sbFileContent.Append(System.DateTime.Now.ToString("yyyy/MM/dd") + "\t" + System.DateTime.Now.ToString("yyyy/MM/dd") + "\t");    //销售起原期  上传日期
                // DiscountPrice 0 and DiscountFlag 1.
                sbFileContent.Append("0\t1\t"); //暂时没用到
                // MemberPrice closes the record: vip_price when the column exists, else 0.
                if (dr.Table.Columns.Contains("vip_price"))
                {
                    sbFileContent.AppendLine(dr["vip_price"].ToString()+"\t");//会员价
                }
                else
                {
                    sbFileContent.AppendLine("0\t");//会员价
                }
               
            }
            // All three files are written even when no row passed the filters, leaving only their
            // headers.
            VeltaRenlass.Writefile(HotKeyName, sbHotKeyContent.ToString());
            VeltaRenlass.Writefile(Note1Name, sbPluContent.ToString());
            VeltaRenlass.Writefile(Km_BalanceParm.PLUFileName, sbFileContent.ToString());
            return true;
        }

        /// <summary>
        /// Returns the whole table when idex is past the row count. Otherwise it copies the schema
        /// and imports the existing rows from idex through idex+200, e.g. idex 200 with 450 rows
        /// imports rows 200 to 400.
        /// </summary>
        public DataTable DtSelectTop(int idex, DataTable oDT)
        {
            if (oDT.Rows.Count < idex)
            {
                return oDT;
            }
            DataTable NewDataTable = oDT.Clone();
            // Select("1=1") returns every row, indexed by position for the loop below.
            DataRow[] SourceRows = oDT.Select("1=1");
            for (int i = idex; i <= idex + 200; i++)
            {
                if (i < oDT.Rows.Count)
                    NewDataTable.ImportRow(SourceRows[i]);
            }
            return NewDataTable;
        }
    }
}
