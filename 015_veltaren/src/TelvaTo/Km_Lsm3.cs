/*
 * Exports goods rows from a DataTable into tab-separated text files and sends them to networked
 * scales through a native SDK DLL, while keeping the scale list in an ini file. GetIpByIniFile and
 * SetIpToIniFile read and rewrite that list, numbering ini sections from 1 and using the section
 * number as the scale name. Balance_Trans checks that the SDK files exist, then either sends to
 * each chosen scale in turn or, when LSM3Mode is "1", hands off to TaskModeTrans, which sends one
 * file to all reachable scales in a single call. Both paths call Balance_Exp first to write the
 * files the SDK then reads. Both report progress by filling the shared BalanceResult field and
 * passing it to ListBalanceResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using veltaren.Model;
using Helper = veltaren;

namespace veltaren.TelvaTo
{
    /// <summary>
    /// 此款秤支持直传秤,调用接口
    /// </summary>
    public class Km_Lsm3 : VeltaRenlass
    {
        /// <summary>
        /// Format is code, colon, name, then '*' and the class name; GetIpByIniFile keeps only the
        /// part before '*', and Balance_Trans matches scales on the first four characters, "0205".
        /// </summary>
        public static string BalanceType = "0205:顶尖LS系列*Km_Lsm3";
        /// <summary>
        /// Static, so one value is shared by all instances; Balance_Trans overwrites it from each
        /// scale's ini section before that scale's export.
        /// </summary>
        public static string vipprice = "0";
        //静态方法和参数
        [DllImport("AclasSDK.dll", EntryPoint = "AclasSDK_Initialize")]
        public static extern bool AclasSDK_Initialize(ref string Adjuct);
        /// <summary>
        /// Balance_Trans and TaskModeTrans call AclasSDK_Initialize before sending and
        /// AclasSDK_Finalize afterwards, including after a failed send, so each successful
        /// initialize is paired with one finalize.
        /// </summary>
        [DllImport("AclasSDK.dll", EntryPoint = "AclasSDK_Finalize")]
        public static extern bool AclasSDK_Finalize(); 
        [DllImport("AclasSDK.dll", EntryPoint = "TASSDKOnProgressEvent")]
        public static extern void TASSDKOnProgressEvent(UInt32 nErrorCode, UInt32 Index, UInt32 Total, ref StringBuilder lpUserData);
        /// <summary>
        /// Sends one file to one scale at Addr and Port; callers pass 0 for ProtocolType and
        /// ProcType, pick DataType per file, and treat any non-zero return as failure.
        /// </summary>
        [DllImport("AclasSDK.dll", EntryPoint = "AclasSDK_Sync_ExecTaskA_PB")]
        public static extern Int32 AclasSDK_Sync_ExecTaskA_PB(StringBuilder Addr, UInt32 Port, UInt32 ProtocolType, UInt32 ProcType, UInt32 DataType, StringBuilder FileName); 
        /// <summary>
        /// Multi-target form: Addr carries a comma-separated list of addresses and no port is
        /// passed.
        /// </summary>
        [DllImport("AclasSDK.dll", EntryPoint = "AclasSDK_Sync_MT_ExecTaskA_PB")]
        public static extern Int32 AclasSDK_Sync_MT_ExecTaskA_PB(StringBuilder Addr, UInt32 ProcType, UInt32 DataType, StringBuilder FileName);
        [DllImport("AclasSDK.dll", EntryPoint = "AclasSDK_StopTask")]
        public static extern void AclasSDK_StopTask(Int64 THandle);

        /// <summary>
        /// 覆盖虚类方法-根据业务默认初始化系统运行参数
        /// 作用：设置默认参数文件路径、商品文件路径及使用说明
        /// </summary>
        public override void IniDefaultStr()
        {
            // The scale list file lives in the program's parameter directory; GetIpByIniFile
            // creates it if absent.
            this.DefaultIpFile = Km_BalanceParm.FileDir + @"\DJ-LSM3.ini";
            this.AllIpFile = "";
            this.DefaultPlu = @"C:\output.txt";
            this.DefaultMemo = "本款秤支持直接传秤，配置文件 " + this.DefaultIpFile;
            this.DefaultNotes = "请确认程序根目录下有文件（AclasSDKConsole.exe，AclasSDK.dll）多台秤时，增加多个ip即可";

        }

        /// <summary>
        /// getip
        /// </summary>
        /// <returns></returns>
        public override List<IPModle> GetIpByIniFile()
        {
            // Builds the scale list from the ini file, first seeding a two-scale default file when
            // none exists.
            List<IPModle> arrip = new List<IPModle>();
            if (!System.IO.File.Exists(DefaultIpFile))
            {
                // Writes sections "1" and "2", each with configs "1", port 5003 and an address, so
                // a fresh setup lists two chosen scales.
                Km_IniFile inifile = new Km_IniFile(DefaultIpFile);
                inifile.WriteString("CONFIG", "version", "1");
                inifile.WriteString("1", "configs", "1");
                inifile.WriteString("1", "PORT", "5003");
                inifile.WriteString("1", "IP", "192.168.252.123");

                inifile.WriteString("2", "configs", "1");
                inifile.WriteString("2", "PORT", "5003");
                inifile.WriteString("2", "IP", "192.168.252.124");
            }
            if (System.IO.File.Exists(DefaultIpFile))
            {
                // Sections 1 through 200 are probed by number; a section with no IP is skipped
                // rather than ending the scan, so at most 200 scales load.
                int ip_count = 200;
                for (int i = 1; i <= ip_count; i++)
                {
                    Km_IniFile inifile = new Km_IniFile(DefaultIpFile);
                    string ip = inifile.ReadString(i.ToString(), "IP", "");
                    // configs defaults to "0", so a section without it loads as not chosen.
                    string choice = inifile.ReadString(i.ToString(), "configs", "0");
                    if (ip != "")
                    {
                        IPModle ipmodel = new IPModle();
                        ipmodel.IsChoose = choice;
                        ipmodel.IPAddress = ip;
                        ipmodel.Port = inifile.ReadString(i.ToString(), "PORT", "");
                        // The section number becomes the scale name, which Balance_Trans later
                        // uses to read that scale's vipprice from the same section.
                        ipmodel.BalanceName = i.ToString();
                        // Throws if BalanceType has no '*', since IndexOf then returns -1.
                        ipmodel.BalanceType = BalanceType.Substring(0,BalanceType.IndexOf("*"));
                        GetIPMemo(ipmodel);
                        arrip.Add(ipmodel);
                    }
                }
            }
            return arrip;

        }

        /// <summary>
        ///  保存ip信息
        /// </summary>
        /// <param name="ipLIst"></param>
        public override void SetIpToIniFile(List<IPModle> ipLIst)
        {
            // A null or empty list leaves no ini file, so the next GetIpByIniFile call recreates
            // the two-scale defaults.
            if (ipLIst == null || ipLIst.Count == 0)
            {
                System.IO.File.Delete(DefaultIpFile);
                return;
            }
            // The whole file is rebuilt, so sections are renumbered 1 to n in list order; keys not
            // written here, such as vipprice or the CONFIG version, are not carried over.
            System.IO.File.Delete(DefaultIpFile);
            Km_IniFile inifile = new Km_IniFile(DefaultIpFile);
            for (int i = 0; i < ipLIst.Count; i++)
            {
                IPModle model = ipLIst[i];
                inifile.WriteString((i + 1).ToString(), "configs", model.IsChoose);
                inifile.WriteString((i + 1).ToString(), "IP", model.IPAddress);
                inifile.WriteString((i + 1).ToString(), "PORT", model.Port);
                SetIPMemo(model);
            }
        }

        /// <summary>
        /// 直接传秤
        /// </summary>
        /// <param name="dt">需传商品</param>
        /// <returns></returns>
        public override int Balance_Trans(DataTable dt)
        {
            #region 逻辑判断
            string _lpUserdata = "";
            BalanceResult = new RespBalanceResult(); 
            // Both dependency checks fail fast with status -1 before any scale is contacted.
            if (!System.IO.File.Exists(Km_BalanceParm.FileDir + "\\AclasSDKConsole.exe"))
            {
                Messages = Km_BalanceParm.FileDir + "\\AclasSDKConsole.exe不存在系统请检查!";
                ErrCollention(Messages);
                BalanceResult.Message = Messages;
                BalanceResult.Status = -1;
                ListBalanceResult(BalanceResult);
                return -1;
            }
            if (!System.IO.File.Exists(Km_BalanceParm.FileDir + "\\AclasSDK.dll"))
            {
                Messages = Km_BalanceParm.FileDir + "\\AclasSDK.dll不存在系统请检查!";
                ErrCollention(Messages);
                BalanceResult.Message = Messages;
                BalanceResult.Status = -1;
                ListBalanceResult(BalanceResult);
                return -1;
            }
         
            // Mode "1" sends to all scales in one SDK call; any other value takes the per-scale
            // loop below.
            if (Km_BalanceParm.LSM3Mode=="1")
            {
                return TaskModeTrans(dt);
            }

            // Opened once and used inside the loop to read each scale's vipprice.
            Km_IniFile inifile = new Km_IniFile(DefaultIpFile);
            for (int i = 0; i < Km_BalanceParm.ListIPAddress.Count; i++)
            {
                int _nErrorCode;

                // Only scales marked chosen whose type starts with "0205" are sent to; others are
                // skipped without a message.
                if (Km_BalanceParm.ListIPAddress[i].IsChoose != "1" || Km_BalanceParm.ListIPAddress[i].BalanceType.Substring(0, 4) != "0205")//不进行传输
                    continue;
                //进行顶尖LS系列传输
                string _address = Km_BalanceParm.ListIPAddress[i].IPAddress;
                string _sLoadDataFileName = Km_BalanceParm.PLUFileName;
                // An empty port falls back to 5003 and is written back into the shared scale list;
                // a non-numeric port makes Convert.ToUInt32 throw.
                if (Km_BalanceParm.ListIPAddress[i].Port.Length <= 0)
                {
                    Km_BalanceParm.ListIPAddress[i].Port = "5003";
                }
                UInt32 _port = Convert.ToUInt32(Km_BalanceParm.ListIPAddress[i].Port);
                // A fresh result object per scale; it is reported now with address, port and item
                // count, then passed again after its Message and Status are set.
                BalanceResult = new RespBalanceResult();
                BalanceResult.Ip = _address;
                BalanceResult.Port = _port.ToString();
                BalanceResult.ItemCount = dt.Rows.Count.ToString();
                ListBalanceResult(BalanceResult);
                if (!PingIp(_address))
                {
                    Messages = "[IP:" + _address + "]ping不通,传称操作跳过此称！";
                    Km_Log.WriteLog("[IP:" + _address + "]ping不通,,传称操作跳过此称！");
                    // When any of AutoTrans, DWT_Trans or GD_Trans is "1", the unreachable scale
                    // is only logged and reported, not added to the collected errors.
                    if (Km_BalanceParm.AutoTrans != "1" && Km_BalanceParm.DWT_Trans != "1" && Km_BalanceParm.GD_Trans != "1")
                    {
                        ErrCollention(Messages);
                    }
                    BalanceResult.Message = Messages;
                    BalanceResult.Status = -1;
                    ListBalanceResult(BalanceResult);
                    continue;
                }
                // Reads the scale's own section (its BalanceName), which GetIpByIniFile set from
                // the section number.
                vipprice = inifile.ReadString(Km_BalanceParm.ListIPAddress[i].BalanceName, "vipprice", "0");
                // The files are regenerated for every scale with that scale's model and must exist
                // before the SDK calls below read them.
                Balance_Exp(dt, Km_BalanceParm.ListIPAddress[i]);
                #endregion

                #region 传输信息
                // An initialize failure returns -1 at once and stops the remaining scales, whereas
                // a send failure below only moves on to the next scale.
                if ( !AclasSDK_Initialize(ref _lpUserdata))
                {
                    Messages = "[0205:顶尖LS系列]初始化失败!";
                    ErrCollention(Messages);
                    BalanceResult.Message = Messages;
                    BalanceResult.Status = -1;
                    ListBalanceResult(BalanceResult);
                    return -1;
                }
                // The PLU goods file goes first; if it fails, the note and hotkey files are not
                // sent to this scale.
                _nErrorCode = AclasSDK_Sync_ExecTaskA_PB(new StringBuilder(_address), _port, 0, 0, 0, new StringBuilder(_sLoadDataFileName));//PLU（商品）
                if (_nErrorCode != 0)
                {
                    // Code 266 gets a network message; any other non-zero code is reported with
                    // its raw value, and both set status -1.
                    if (_nErrorCode == 266)
                    {
                        Messages = "[IP: " + _address + "]连接不通：" + _nErrorCode + ";请检查网络！";
                        ErrCollention(Messages);
                        BalanceResult.Message = Messages;
                        BalanceResult.Status = -1;
                        ListBalanceResult(BalanceResult);
                    }
                    else
                    {
                        Messages = "[IP: " + _address + "]发送数据结果：" + _nErrorCode;
                        ErrCollention(Messages);
                        BalanceResult.Message = Messages;
                        BalanceResult.Status = -1;
                        ListBalanceResult(BalanceResult);
                    }
                    AclasSDK_Finalize();
                    continue;
                }
                Km_Log.WriteLog("0205 传称IP：" + _address + @"||结果：" + _nErrorCode);
                string _Note1FileName = @"C:\Note1.txt";
                _nErrorCode = AclasSDK_Sync_ExecTaskA_PB(new StringBuilder(_address), _port, 0, 0, 12, new StringBuilder(_Note1FileName));//   备注1(12)
                // A failed note file is only logged; the scale is still reported as complete.
                if (_nErrorCode != 0)
                {
                    Messages = "[IP: " + _address + "]备注1信息发送失败：" + _nErrorCode;
                    Km_Log.WriteLog(Messages);
                }
                Km_Log.WriteLog("0205 传称IP备注1：" + _address + @"||结果：" + _nErrorCode);
                // The hotkey file is sent only when HotKey is exactly "YES"; its failure is also
                // only logged.
                if (Km_BalanceParm.HotKey == "YES")
                {
                    string _HotKeyFileName = @"C:\HotKey.txt";
                    _nErrorCode = AclasSDK_Sync_ExecTaskA_PB(new StringBuilder(_address), _port, 0, 0, 3, new StringBuilder(_HotKeyFileName));//热键(3)；
                    if (_nErrorCode != 0)
                    {
                        Messages = "[IP: " + _address + "]热键信息发送失败：" + _nErrorCode;
                        Km_Log.WriteLog(Messages);
                    }
                }
                // Closes this scale's SDK session before the next scale's Initialize.
                AclasSDK_Finalize();
                Messages = "[IP: " + _address + "]传称完成！";
                ErrCollention(Messages);

                BalanceResult.Message = Messages;
                BalanceResult.Status = 1;
                ListBalanceResult(BalanceResult); 
                #endregion
            }

            // Returns 1 once the loop ends, even if some scales failed; per-scale outcomes reach
            // the caller only through ListBalanceResult.
            return 1;
        }

        /// <summary>
        /// 多线程传秤
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public int TaskModeTrans(DataTable dt)
        {
            // Collects reachable chosen scales as "a,b,c" for the single multi-target call; unlike
            // Balance_Trans, no "0205" type check is made here.
            System.Text.StringBuilder ipArray = new System.Text.StringBuilder();
            for (int i = 0; i < Km_BalanceParm.ListIPAddress.Count; i++)
            {

                if (Km_BalanceParm.ListIPAddress[i].IsChoose != "1")//不进行传输
                    continue;

                string _address = Km_BalanceParm.ListIPAddress[i].IPAddress;
                if (Km_BalanceParm.ListIPAddress[i].Port.Length <= 0)
                {
                    Km_BalanceParm.ListIPAddress[i].Port = "5003";
                }
                BalanceResult = new RespBalanceResult();
                BalanceResult.Ip = _address;
                BalanceResult.Port = Km_BalanceParm.ListIPAddress[i].Port;
                BalanceResult.ItemCount = dt.Rows.Count.ToString(); 
                ListBalanceResult(BalanceResult);
                // Unreachable scales are reported with status -1 and left out of the list, so the
                // others still receive the file.
                if (!PingIp(_address))
                {
                    Messages = "["+ _address + "]ping不通,传称操作跳过此称！";
                    ErrCollention(Messages);
                    Km_Log.WriteLog("[" + _address + "]ping不通,,传称操作跳过此称！");
                    BalanceResult.Message = Messages;
                    BalanceResult.Status = -1;
                    ListBalanceResult(BalanceResult);
                    continue;
                }
                ipArray.Append(_address);
                ipArray.Append(',');
            }
            // TrimEnd drops the comma appended after the last address.
            string iplist = ipArray.ToString().TrimEnd(',');
            Km_Log.WriteLog("顶尖LS系列(多线程) 组装传秤的ip:" + iplist);
            // With no reachable chosen scale, returns -1 without exporting or setting a message.
            if (iplist.Length <= 0)
            {
                return -1;
            }
            // Exported once with no scale model, since every scale in the list receives the same
            // file.
            Balance_Exp(dt); 
            string _lpUserdata = "";
            if (!AclasSDK_Initialize(ref _lpUserdata))
            {
                Messages = "[0205:顶尖LS系列(多线程)]初始化失败!";
                ErrCollention(Messages);
                BalanceResult.Message = Messages;
                BalanceResult.Status = -1;
                ListBalanceResult(BalanceResult);
                return -1;
            }

            // Only the PLU file is sent in this mode; no note or hotkey call follows.
            int _nErrorCode = AclasSDK_Sync_MT_ExecTaskA_PB(new StringBuilder(iplist), 0, 0, new StringBuilder(Km_BalanceParm.PLUFileName));//PLU（商品）


            // Finalized before the code is checked, so the session closes on both success and
            // failure.
            AclasSDK_Finalize();

            // BalanceResult is still the object last created in the loop, so the combined outcome
            // is written onto the last visited scale's entry.
            if (_nErrorCode != 0)
            {
                Messages = "[IP: " + iplist + "]发送数据结果：" + _nErrorCode;
                ErrCollention(Messages);
                BalanceResult.Message = Messages;
                BalanceResult.Status = -1;
                ListBalanceResult(BalanceResult);
                return -1;
            }
            Messages = "[IP: " + iplist + "]传称完成！";
            BalanceResult.Message = Messages;
            BalanceResult.Status = 1;
            ListBalanceResult(BalanceResult);

            return 1;
        }

        /// <summary>
        /// 直传秤生成文件
        /// </summary>
        /// <param name="dt">需传商品</param>
        /// <param name="mode"></param>
        public override bool Balance_Exp(DataTable dt, IPModle mode = null)
        {
            // Writes three files from the filtered rows: the PLU table to PLUFileName and two
            // two-column tables to fixed paths on drive C; always returns true.
            DataRow[] item = GetFilterRows(dt, mode);
            //同步ini文件
            string _HotKeyFileName = @"C:\HotKey.txt";//设置热键文件
            string _Note1FileName = @"C:\Note1.txt";//备注1文件
            string _item_label = "";
            // Per-item label overrides, keyed by item_subno under section "Label"; unlisted items
            // get label "1".
            Km_IniFile iniLabel = new Km_IniFile(Km_BalanceParm.FileDir + @"\Item_Label.ini");
            bool isComponent = false;
            if (dt.Columns.Contains("item_component"))
            {
                isComponent = true;
            }
            System.Text.StringBuilder _writer = new System.Text.StringBuilder();
            System.Text.StringBuilder _noteWriter = new System.Text.StringBuilder();
            System.Text.StringBuilder _hotkeyWriter = new System.Text.StringBuilder();
            // Header of the tab-separated PLU table; the appends below must produce its 35 columns
            // in this order.
            _writer.AppendLine("ID"+"\t"+"ItemCode"+"\t"+"DepartmentID"+"\t"+"GroupID"+"\t"+"Name1"+"\t"+"Name2"+"\t"+"Name3"+"\t"+"Price"+"\t"+"MemberPrice"+"\t"+"UnitID"+"\t"+"BarcodeType1"+"\t"+"BarcodeType2"+"\t"+"Label1ID"+"\t"+"Label2ID"+"\t"+"ProducedDate"+"\t"+"FreshnessDate"+"\t"+"ValidDate"+"\t"+"PackageType"+"\t"+"PackageWeight"+"\t"+"PackagePrice"+"\t"+"PackageRange"+"\t"+"PackageDays"+"\t"+"PackageHours"+"\t"+"DiscountID"+"\t"+"DiscountRate"+"\t"+"TareID"+"\t"+"TareValue"+"\t"+"LimitPrice"+"\t"+"Flag1"+"\t"+"Flag2"+"\t"+"Flag3"+"\t"+"ProducedDateRule"+"\t"+"FreshnessDateFrom"+"\t"+"ValidDateFrom"+"\t"+"PackageDateFrom");
            _noteWriter.AppendLine("ButtonIndex" + "\t" + "ButtonValue");
            _hotkeyWriter.AppendLine("PLUID"+"\t"+"Value");
            #region 原样式代码
            int _index = 0;
            foreach (DataRow dr in item)
            {
                // Rows whose auto_flag is not "1" are left out of all three files and do not
                // advance _index.
                if(dr["auto_flag"].ToString() != "1") continue; 

                #region 热键
                // _index counts exported rows, so only the first 224 can add a ButtonIndex line;
                // the 225th exported row adds none even with an item_subno.
                _index  += 1;
                if(_index<=224&& dr["item_subno"].ToString() != ""){
                    _noteWriter.AppendLine(Helper.Km_ConverHelper.ToInt64(dr["flow_id"].ToString()).ToString() + "\t" + dr["item_subno"].ToString());
                }
                #endregion
                #region 添加备注
                if (isComponent && dr["item_component"].ToString() != "")
                {
                    string component = dr["item_component"].ToString();
                    if (component.Contains("\r\n"))
                    {
                        // Line breaks become the literal token {$0A} so text stays on one line;
                        // "a\r\nb" becomes "a{$0A}b".
                        component = component.Replace("\r\n", "{$0A}");
                    }
                    else if (component.Contains("\n"))
                    {
                        component = component.Replace("\n", "{$0A}");
                    }

                    _hotkeyWriter.AppendLine(Helper.Km_ConverHelper.ToInt64(dr["id"].ToString()).ToString() + "\t" + component);
                }
                else
                {
                    // Rows without component text still get a PLUID line with an empty value.
                    _hotkeyWriter.AppendLine(Helper.Km_ConverHelper.ToInt64(dr["id"].ToString()).ToString() + "\t");
                }
                #endregion
                #region 商品
                    string _itemcode = dr["item_subno"].ToString();
                    // ID column is the numeric id when at least 1, otherwise item_subno cut to its
                    // last six characters, e.g. "12345678" becomes "345678".
                    if (Km_ConverHelper.ToInt64(dr["id"].ToString()) >= 1)
                    {
                        _writer.Append(dr["id"].ToString()+"\t");
                    }
                    else
                    {
                        if (_itemcode.Length > 6)
                        {
                            _writer.Append(_itemcode.Substring(_itemcode.Length - 6, 6)+"\t");
                        }
                        else
                            _writer.Append(_itemcode+"\t");
                    }

                    // ItemCode column is item_subno when SXM is "1", else the id.
                    if (Km_BalanceParm.SXM == "1")
                        _writer.Append(_itemcode+"\t");
                    else
                    _writer.Append(dr["id"].ToString() + "\t");
                    // DepartmentID is padded to two characters, e.g. "3" becomes " 3"; GroupID
                    // follows as "0".
                    _writer.Append(Km_BalanceParm.FreshNo.PadLeft(2, ' ') + "\t");
                    _writer.Append("0" + "\t");
                    // Name1, then empty Name2 and Name3.
                    _writer.Append(dr["item_name"].ToString() + "\t"  + "\t"  + "\t"); 
                    string _price;
                    // The special price is used only when SpecPrice is "1" and spec_price converts
                    // to a non-zero value; otherwise sale_price.
                    if ((dr["spec_price"] != null) && Helper.Km_ConverHelper.ToDecimal(dr["spec_price"]) != 0M && Km_BalanceParm.SpecPrice=="1")
                    {
                        // Rounded to two places with at least one integer digit, e.g. 3.456 gives
                        // "3.46" and 5 gives "5.00".
                        _price = System.Math.Round(Helper.Km_ConverHelper.ToDecimal(dr["spec_price"]), 2).ToString("######0.00");
                    }
                    else
                    {
                        _price = System.Math.Round(Helper.Km_ConverHelper.ToDecimal(dr["sale_price"]), 2).ToString("######0.00");
                    }
                    _writer.Append(_price+"\t");

                    // MemberPrice is "0" when the field is null, otherwise rounded and formatted
                    // like Price.
                    if (dr["vip_price"] == null)
                        _writer.Append( "0\t");
                    else
                    {
                        _writer.Append(System.Math.Round(Helper.Km_ConverHelper.ToDecimal(dr["vip_price"]), 2).ToString("######0.00")+ "\t"); 
                    }

                    // A unit that converts to 0 is written as "4"; other values are written as
                    // read.
                    if (Km_ConverHelper.ToInt64(dr["unit"].ToString()) == 0)
                    {
                        _writer.Append( "4" +"\t");
                    }
                    else
                    {
                        _writer.Append(dr["unit"].ToString() + "\t");
                    }
                    
                        _item_label = iniLabel.ReadString("Label", dr["item_subno"].ToString().Trim(), "1");

                    // With a label_id column and version "BALANCETOOLDIR:XLS", a label overridden
                    // in Item_Label.ini (not "1") is replaced by the row's label_id; items on "1"
                    // keep it.
                    if (dt.Columns.Contains("label_id") && Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:XLS")
                        if (_item_label != "1") _item_label = dr["label_id"].ToString();//标签id非通用
                    // BarcodeType1 defaults to "40" when empty, then BarcodeType2 "0", Label1ID
                    // and Label2ID "0".
                    _writer.Append((dr["bartype"].ToString() == "" ? "40" : dr["bartype"].ToString()) + ("\t")+"0"+ "\t" + _item_label + ("\t")+"0"+ "\t");//1
                    // ProducedDate is the export time, then FreshnessDate "0".
                    _writer.Append(System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") +("\t")+"0"+ "\t"); //2
                    // valid_days fills ValidDate, then PackageType "0"; the next line zeroes
                    // PackageWeight and PackagePrice.
                    _writer.Append(dr["valid_days"].ToString() +("\t")+"0"+ "\t");   //3
                    _writer.Append("0"+"\t" +"0"+ "\t");  
                    // packerror fills PackageRange, "0" when empty; PackageDays and PackageHours
                    // follow as zero.
                    _writer.Append((dr["packerror"].ToString() == "" ? "0" : dr["packerror"].ToString())+"\t");  //5
                    _writer.Append("0"+"\t"+"0"+ "\t");    
                    // DiscountID, DiscountRate and TareID, all zero.
                    _writer.Append("0" + "\t" + "0" + "\t" + "0"+"\t"); //7 
                    // tare fills TareValue, "0" when empty; LimitPrice follows as "0".
                    _writer.Append(dr["tare"].ToString() == "" ? ( "0"+"\t"  ): dr["tare"].ToString()+"\t" ); 
                    _writer.Append("0" + "\t");
                    // Flag1, Flag2 and Flag3 are fixed at 60, 240 and 1, then ProducedDateRule
                    // "0".
                    _writer.Append("60" + "\t" + "240" + "\t" + "1" + "\t");
                    
                    _writer.Append(  "0" + "\t" );

                    // FreshnessDateFrom, ValidDateFrom and PackageDateFrom end the row with no
                    // trailing tab; rows end with "\n" while header lines use AppendLine.
                    _writer.Append("1" +"\t"+"0"+ "\t" + "1");//16
                    _writer.Append("\n");
                #endregion 
            }

            // The ButtonIndex table goes to HotKey.txt and the PLUID table to Note1.txt;
            // Balance_Trans sends Note1.txt as data type 12 and HotKey.txt as type 3.
            VeltaRenlass.Writefile(_HotKeyFileName, _noteWriter.ToString());
            VeltaRenlass.Writefile(_Note1FileName, _hotkeyWriter.ToString());
            VeltaRenlass.Writefile(Km_BalanceParm.PLUFileName, _writer.ToString());
            #endregion 
         
            return true;
        }
    }
}
