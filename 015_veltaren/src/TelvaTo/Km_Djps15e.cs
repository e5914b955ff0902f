/*
 * Drives a networked price scale through a native driver DLL: it keeps the scale address list in
 * an INI file and pushes product records, message texts and hotkey pages to each selected scale.
 * GetIpByIniFile creates or upgrades the INI file and reads up to 200 numbered sections into
 * IPModle entries. SetIpToIniFile writes those entries back. Both rebuild the comma-separated
 * CONFIG address list from the selected entries. Balance_Trans checks the settings and the driver
 * and data files, then handles each selected scale of this type in turn: connect, clear product
 * data, send products in groups of four, send messages and optional hotkey pages, then disconnect.
 * Outcomes go out through BalanceResult, Messages and ListBalanceResult.
 */
using veltaren.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace veltaren.TelvaTo
{
    /// <summary>
    /// 顶尖PS-15E秤
    /// </summary>
    public class Km_Djps15e : VeltaRenlass
    {
        //与《功能函数说明SYX-3000》文档相关功能说明一样
        [DllImport("pbusdrv.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public extern static long PBusConnectEx(string zkfile, String cfgfile, string IPAddr);

        /// <summary>
        /// Takes the same address string that was passed to PBusConnectEx. Balance_Trans calls it
        /// at labelexit for each scale that connected.
        /// </summary>
        [DllImport("pbusdrv.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public extern static long PBusDisConnectEx(string IPAddr);

        /// <summary>
        /// Product record laid out in order with no padding and passed four at a time to
        /// PBusTransferPLUCluster. Field order and field types must match what the driver reads, so
        /// reordering or retyping a field changes the bytes the scale receives.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct plu
        {
            /// <summary>
            /// With no MarshalAs attribute, this string uses the default struct string marshaling,
            /// as a pointer rather than an inline fixed buffer.
            /// </summary>
            public string name;
            /// <summary>
            /// Balance_Trans fills this from a numeric item name, or from the last six characters
            /// of item_subno. It also copies each value into lfcodeAll for the hotkey pages.
            /// </summary>
            [MarshalAs(UnmanagedType.I4)]
            public Int32 lfcode;
            public string code;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 barcode;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 unitprice;
            ///计价模式 0 件 1 克 2 公斤 3 斤 4 个 5 盒 6 瓶单位标识0:件 1:克 2:公斤 3:斤 4:个(支持下传)
            [MarshalAs(UnmanagedType.I4)]
            public Int32 weightunit;
            ///默认部门 1 蔬菜。 2 干果 3 糕点。 4 卤味 5 副食品 6 百货 7 水果 8 鱼 9 肉 10 熟食
            [MarshalAs(UnmanagedType.I4)]
            public Int32 deptment;
            /// <summary>
            /// Taken directly from the row's tare text as a double.
            /// </summary>
            [MarshalAs(UnmanagedType.R8)]
            public double tare;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 shleftime;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 packagetype;
            [MarshalAs(UnmanagedType.R8)]
            public double packageweight;
            /// <summary>
            /// Balance_Trans fills this from the first two characters of the packerror column.
            /// </summary>
            [MarshalAs(UnmanagedType.I4)]
            public Int32 tolerance;//填写215表示2.15%
            /// <summary>
            /// Balance_Trans never assigns the reserved bytes, so they stay zero from new plu().
            /// </summary>
            public byte reserved;
            /// <summary>
            /// Holds the message number sent through PBusTransferMessage for this product, or 1
            /// when no message text is sent.
            /// </summary>
            public byte message1; //取值范围1~45
            [MarshalAs(UnmanagedType.I2)]
            public Int16 reserved1;
            public byte message2; //取值范围1~45
            public byte reserved2;
            /// <summary>
            /// Balance_Trans never assigns multilabel or rebate, so both stay zero.
            /// </summary>
            public byte multilabel;
            public byte rebate;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 account;//预制编码
        }
        //顶尖PS-15E
        [DllImport("pbusdrv.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public extern static long PBusTransferPLUCluster([MarshalAs(UnmanagedType.LPArray, SizeConst = 4)] plu[] record);

        /// <summary>
        /// Called right after a successful connect and before any group is sent, so the scale ends
        /// up holding only the products from this run.
        /// </summary>
        [DllImport("pbusdrv.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public extern static long PBusClearPLUData();

        /// <summary>
        /// Sends text as message number id. Balance_Trans passes the StringBuilder's character
        /// length as DataLen.
        /// </summary>
        [DllImport("pbusdrv.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public extern static long PBusTransferMessage(int id, StringBuilder PMessage, int DataLen);

        /// <summary>
        /// Balance_Trans passes an 85-element table with codes at indexes 1 to 84, and a page index
        /// of 0, 1 or 2.
        /// </summary>
        [DllImport("pbusdrv.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public extern static long PBusTransferHotkey(long[] HotkeyTable, Int32 TableIndex);
        //0202
        public static string BalanceType = "0202:顶尖PS-15E*Km_Djps15e";
        //创建默认文件
        public override void IniDefaultStr()
        {
            // GetIpByIniFile and SetIpToIniFile read and write this path. Balance_Trans builds the
            // same path separately.
            this.DefaultIpFile = Km_BalanceParm.FileDir + "\\DJPS-15E.ini";
            this.AllIpFile = "";
            this.DefaultPlu = "";
            this.DefaultMemo = "本款秤支持直接传秤，配置文件 " + this.DefaultIpFile;
            this.DefaultNotes = "先安装好厂家提供的LINK32或link65程序，确保程序目录下存在PBUSDRV.DLL，设置安装路径和正确的IP地址即可";
        }

        /// <summary>
        /// Returns one IPModle for each numbered section from "1" to "200" that has a non-empty IP.
        /// Along the way it may create or migrate the file.
        /// </summary>
        public override List<IPModle> GetIpByIniFile()
        {
            Km_IniFile ini = new Km_IniFile(this.DefaultIpFile);
            List<IPModle> list = new List<IPModle>();
            // On first run, writes the install path, a two-address list and version 1, plus two
            // numbered sections that are both marked selected.
            if (!System.IO.File.Exists(DefaultIpFile))
            {
                //第一次创建，创建默认的值
                ini.WriteString("CONFIG", "link32或link65安装路径", @"D:\Program Files\DibalCOM\");
                ini.WriteString("CONFIG", "顶尖秤IP地址", @"192.168.252.123,192.168.252.124");
                ini.WriteString("CONFIG", "version", "1");
                ini.WriteString("1", "configs", "1");
                ini.WriteString("1", "IP", "192.168.252.123");
                ini.WriteString("2", "configs", "2");
                ini.WriteString("2", "IP", "192.168.252.124");
            }
            else if (ini.ReadString("CONFIG", "version", "0") == "0") //旧的版本处理
            {
                // Older files hold the addresses only in the CONFIG list. The added comma makes
                // Split produce a trailing empty element: "a,b" becomes "a,b,", which gives
                // sections 1, 2 and 3, with section 3's IP empty, so the read loop skips it. Each
                // migrated section is marked selected.
                string ip = ini.ReadString("CONFIG", "顶尖秤IP地址", "");
                if (ip != "")
                {
                    ip = ip + ",";
                    var splitIp = ip.Split(',');
                    for (int i = 0; i < splitIp.Length; i++)
                    {
                        ini.WriteString((i + 1).ToString(), "configs", "1");
                        ini.WriteString((i + 1).ToString(), "IP", splitIp[i]);
                    }
                    // Version 1 is written only when the old list is non-empty. An empty list
                    // leaves version at 0, so this branch runs again on the next call.
                    ini.WriteString("CONFIG", "version", "1");
                }
            }
            if (System.IO.File.Exists(DefaultIpFile))
            {
                // 200 is also the upper bound SetIpToIniFile uses when blanking leftover sections.
                int maxbalance = 200;  //最大地址
                StringBuilder strIP = new StringBuilder();
                for (int i = 1; i <= maxbalance; i++)
                {
                    string argIPAddress = ini.ReadString(i.ToString(), "IP", "");
                    // A section with no configs key reads as "0", so its entry comes back
                    // unselected.
                    string isChoose = ini.ReadString(i.ToString(), "configs", "0");
                    if (argIPAddress != "")
                    {
                        IPModle ipMode = new IPModle();
                        ipMode.IsChoose = isChoose;
                        ipMode.IPAddress = argIPAddress;
                        ipMode.BalanceName = i.ToString();
                        // Keeps only the part before '*', which is the same code-and-label string
                        // Balance_Trans matches when picking scales.
                        ipMode.BalanceType = BalanceType.Substring(0, BalanceType.IndexOf("*"));
                        GetIPMemo(ipMode);
                        list.Add(ipMode);
                        // Only selected entries go into the CONFIG list, joined with commas and
                        // with no leading comma. If section 1 is selected and section 2 is not,
                        // the list holds just section 1's address.
                        if (isChoose == "1")
                        {
                            if (strIP.ToString() == "")
                            {
                                strIP.Append(argIPAddress);
                            }
                            else
                            {
                                strIP.Append("," + argIPAddress);
                            }
                        }
                    }
                }
                //写入IP地址
                ini.WriteString("CONFIG", "顶尖秤IP地址", strIP.ToString());
            }
            return list;
        }
        /// <summary>
        /// 设置IP于ini文件
        /// </summary>
        /// <param name="ipLIst"></param>
        public override void SetIpToIniFile(List<IPModle> ipLIst)
        {
            // A null or empty list deletes the file and writes nothing. The next GetIpByIniFile
            // call then finds no file and writes the defaults again.
            if (ipLIst == null || ipLIst.Count == 0)
            {
                //删除文件
                System.IO.File.Delete(DefaultIpFile);
                return;
            }
            Km_IniFile ini = new Km_IniFile(this.DefaultIpFile);
            StringBuilder strIP = new StringBuilder();
            for (int i = 0; i < ipLIst.Count; i++)
            {
                IPModle ipMode = ipLIst[i];
                // Sections are renumbered from 1 in list order; higher-numbered sections already
                // in the file get an empty IP.
                ini.WriteString((i + 1).ToString(), "configs", ipMode.IsChoose);
                ini.WriteString((i + 1).ToString(), "IP", ipMode.IPAddress);
                SetIPMemo(ipMode);
                if (ipMode.IsChoose == "1")
                {
                    if (strIP.ToString() == "")
                    {
                        strIP.Append(ipMode.IPAddress);
                    }
                    else
                    {
                        strIP.Append("," + ipMode.IPAddress);
                    }
                }
            }
            // Runs to 200 to match the scan limit in GetIpByIniFile. Only the IP key is blanked; a
            // leftover configs key stays in place.
            for (int k = ipLIst.Count + 1; k <= 200; k++)
            {
                if (ini.ReadString(k.ToString(), "IP", "") != "")
                {
                    ini.WriteString(k.ToString(), "IP", "");
                }
            }
            //写入IP地址
            ini.WriteString("CONFIG", "顶尖秤IP地址", strIP.ToString());
        }
        /// <summary>
        /// Returns -1 only when the settings or the files are missing, which happens before any
        /// scale is contacted. Otherwise it returns 1 even if some scales fail; per-scale failures
        /// are reported through ListBalanceResult.
        /// </summary>
        public override int Balance_Trans(System.Data.DataTable dt)
        {
            Km_IniFile ini = new Km_IniFile(Km_BalanceParm.FileDir + "\\DJPS-15E.ini");
            string Filepath = ini.ReadString("CONFIG", "link32或link65安装路径", "");
            // This list is used here only to check that the address setting is present. The
            // addresses actually contacted come from Km_BalanceParm.ListIPAddress.
            string IpAddress = ini.ReadString("CONFIG", "顶尖秤IP地址", "0.0.0.0");            
            // The rls_area value in balance.ini, default "1", turns on sending each row's other2
            // text as a message in the product pass.
            string flagMessage1 = ini.ReadStringByFile(Km_BalanceParm.FileDir + "\\balance.ini", "app_env", "rls_area", "1");

            Int64[] lfcodeAll = null;
            long[] hotkey = null;

            // One result object is reused for every scale and every step. Each report overwrites
            // Message and Status, and Ip is set per scale.
            BalanceResult = new RespBalanceResult();
            #region 参数及文件格式判断
            if (IpAddress == "" || IpAddress == "0.0.0.0")
            {
                Messages = "link32或link65安装路径 或 顶尖秤IP地址 配置错误!";
                ErrCollention(Messages);
                BalanceResult.Message = Messages;
                BalanceResult.Status = -1;
                ListBalanceResult(BalanceResult);
                return -1;
            }

            //DLL文件不存在，提示报错
            if (!System.IO.File.Exists(Km_BalanceParm.FileDir + "\\PBUSDRV.DLL"))
            {
                Messages = "动态库文件PBUSDRV.DLL不在目录 " + Km_BalanceParm.FileDir + "!";
                ErrCollention(Messages);
                BalanceResult.Message = Messages;
                BalanceResult.Status = -1;
                ListBalanceResult(BalanceResult);
                return -1;
            }
            long factor, I, m;

            // The install path is joined without a separator, so it must end with a backslash, as
            // the default value does.
            string cfgfile = Filepath + "SYSTEM.CFG";
            string zkfile = Filepath + "LFZK.DAT";
            if (!System.IO.File.Exists(cfgfile))
            {
                Messages = "配置文件SYSTEM.CFG不在目录 " + Km_BalanceParm.FileDir + "!";
                ErrCollention(Messages);
                BalanceResult.Message = Messages;
                BalanceResult.Status = -1;
                ListBalanceResult(BalanceResult);
                return -1;
            }
            if (!System.IO.File.Exists(zkfile))
            {
                Messages = "字符集文件LFZK.DAT不在目录 " + Km_BalanceParm.FileDir + "!";
                ErrCollention(Messages);
                BalanceResult.Message = Messages;
                BalanceResult.Status = -1;
                ListBalanceResult(BalanceResult);
                return -1;
            }
            #endregion
            #region 创建数据
            // Keeps entries that are selected and whose BalanceType equals the prefix that
            // GetIpByIniFile stores.
            List<IPModle> ipList = Km_BalanceParm.ListIPAddress.Where(p => p.IsChoose == "1" && p.BalanceType == "0202:顶尖PS-15E").ToList();
            for (int j = 0; j < ipList.Count; j++)
            {
                // The connect call runs before the ping, and both must succeed. On failure the
                // error is reported, no disconnect is made, and the loop moves on to the next
                // scale.
                long retVal = PBusConnectEx(zkfile, cfgfile, ipList[j].IPAddress);
                bool IsPing = PingIp(ipList[j].IPAddress);
                BalanceResult.Ip = ipList[j].IPAddress;
                if (retVal < 0 || IsPing == false)
                {
                    Messages = "连接秤" + ipList[j].IPAddress + "失败!";
                    ErrCollention(Messages);
                    BalanceResult.Message = Messages;
                    BalanceResult.Status = -1;
                    ListBalanceResult(BalanceResult);
                }
                else
                {
                    var filter = this.GetFilterRows(dt, ipList[j]);
                    // The count covers every filtered row, including rows the qualifying checks
                    // below will skip.
                    BalanceResult.ItemCount = filter.Length.ToString();
                    ListBalanceResult(BalanceResult);
                    PBusClearPLUData();
                    // tempint counts qualifying rows and is later reused as a hotkey index. id
                    // numbers messages across both the product pass and the component pass.
                    int tempint = 0;
                    int idex = 0;
                    int id = 0;
                    long filledSlots = 0;
                    plu[] plu = new plu[4];
                    // Sized to the filtered row count. Only the first idex entries get codes; any
                    // slots for skipped rows stay zero, and those zeros also reach the hotkey
                    // pages.
                    lfcodeAll = new Int64[filter.Count()];
                    foreach (DataRow dr in filter)
                    {
                        // A row is sent only when auto_flag is "1" and both item_no and item_subno
                        // are non-empty.
                        if (dr["auto_flag"].ToString() == "1" && dr["item_no"].ToString() != "" && dr["item_subno"].ToString() != "")
                        {
                            tempint++;
                            plu plu1 = new plu();
                            ///商品名，最多20字节，支持GBK字符集
                            plu1.name = dr["item_name"].ToString();
                            // A positive numeric item name is used as the code. Otherwise
                            // item_subno is left-padded and its last six characters are kept:
                            // "1234" becomes "0000001234", then "001234", which is 1234;
                            // "12345678" gives "345678".
                            if (Km_ConverHelper.ToInt64(dr["item_name"].ToString()) > 0)
                            {
                                plu1.lfcode = Km_ConverHelper.ToInt32(dr["item_name"].ToString());
                            }
                            else
                            {
                                plu1.lfcode = Km_ConverHelper.ToInt32(("000000" + dr["item_subno"].ToString()).Substring(("000000" + dr["item_subno"].ToString()).Length - 6, 6));
                            }
                            if (idex <= filter.Length)
                            {
                                lfcodeAll[idex] = plu1.lfcode;
                                idex++;
                            }
                            // When SXM is "1" the record's code is item_subno; otherwise it is the
                            // row id.
                            if (Km_BalanceParm.SXM == "1")
                                plu1.code = dr["item_subno"].ToString();
                            else
                                plu1.code = dr["id"].ToString();
                            plu1.barcode = Km_ConverHelper.ToInt32("00" + dr["bartype"].ToString());
                            // A bartype that converts to 0 falls back to 40.
                            if (plu1.barcode == 0)
                            {
                                plu1.barcode = 40;
                            }
                            // The special price is used only when SpecPrice is "1" and spec_price
                            // is non-zero. Either price is rounded to two decimals and sent in
                            // hundredths, so 12.5 is sent as 1250.
                            if (dr["spec_price"] == null || Km_ConverHelper.ToDecimal(dr["spec_price"]) == 0 || Km_BalanceParm.SpecPrice != "1")
                            {
                                plu1.unitprice = Km_ConverHelper.ToInt32(Math.Round(Km_ConverHelper.ToDecimal(dr["sale_price"]), 2) * 100);
                            }
                            else
                            {
                                plu1.unitprice = Km_ConverHelper.ToInt32(Math.Round(Km_ConverHelper.ToDecimal(dr["spec_price"]), 2) * 100);
                            }
                            plu1.weightunit = Km_ConverHelper.ToInt32(dr["unit"].ToString());  //默认为4
                            // A unit that converts to 0 is replaced by 4.
                            plu1.weightunit = plu1.weightunit == 0 ? 4 : plu1.weightunit;
                            plu1.deptment = Km_ConverHelper.ToInt32(dr["partno"].ToString());
                            plu1.tare = Km_ConverHelper.ToDouble(dr["tare"].ToString());
                            // Pads to at least three characters, then keeps the first three: "7"
                            // becomes "007", which is 7; "1234" becomes "123".
                            plu1.shleftime = Km_ConverHelper.ToInt32(dr["valid_days"].ToString().PadLeft(3, '0').Substring(0, 3));
                            // Keeps only the first character, so "12" gives 1 and an empty value
                            // gives "0".
                            plu1.packagetype = Km_ConverHelper.ToInt32(dr["packtype"].ToString().PadLeft(1, '0').Substring(0, 1));
                            plu1.packageweight = Km_ConverHelper.ToDouble(dr["packweight"].ToString());
                            // Pads to two characters and keeps the first two: "5" becomes "05",
                            // which is 5; "123" becomes "12".
                            plu1.tolerance = Km_ConverHelper.ToInt32(dr["packerror"].ToString().PadLeft(2, '0').Substring(0, 2));
                            // At most 45 message numbers are assigned in this pass, numbered 1 to
                            // 45 in row order. A failed send is reported, but the product is still
                            // queued with that message number.
                            if (dr["other2"].ToString() != "" && flagMessage1 == "1" && id < 45)
                            {
                                id = id + 1;
                                plu1.message1 = (byte)id;
                                StringBuilder records = new StringBuilder(dr["other2"].ToString());
                                if (PBusTransferMessage(id, records, records.Length) < 0)
                                {
                                    Messages = "Message调用失败！";
                                    ErrCollention(Messages);
                                    BalanceResult.Message = Messages;
                                    BalanceResult.Status = -1;
                                    ListBalanceResult(BalanceResult);
                                }
                            }
                            else
                            {
                                plu1.message1 = 1;
                            }
                            filledSlots = filledSlots + 1;
                            // The driver always takes exactly four records (SizeConst = 4); filledSlots
                            // counts how many slots of the current group are filled, 1 to 4, so
                            // slot filledSlots - 1 gets this product.
                            plu[filledSlots - 1] = plu1;
                            // When all four slots are full, the group is sent. If it fails, goto
                            // labelexit skips the remaining groups, the component messages and the
                            // hotkeys, but the scale is still disconnected.
                            if (filledSlots == 4)
                            {
                                if (PBusTransferPLUCluster(plu) < 0)
                                {
                                    Messages = ipList[j].IPAddress + "传秤失败，本次下传失败PLU组中第一个商品PLU为[" + plu[0].name + "] !";
                                    ErrCollention(Messages);
                                    BalanceResult.Message = Messages;
                                    BalanceResult.Status = -1;
                                    ListBalanceResult(BalanceResult);
                                    goto labelexit;
                                }
                                else
                                {
                                    Km_Log.WriteLog(ipList[j].IPAddress + "传秤成功！" + plu[0].name);

                                    filledSlots = 0;
                                    // Zeroing the array means a final partial group carries
                                    // default records in its unused slots. With six products, the
                                    // first four go out here, and the last call sends slots 0 and
                                    // 1 filled while slots 2 and 3 are default.
                                    Array.Clear(plu, 0, plu.Length);
                                }
                            }
                        }
                    } //结束 foreach (DataRow dr in filter)
                    // Sends the last partial group, then reports completion for this scale.
                    if (filledSlots > 0)
                    {
                        if (PBusTransferPLUCluster(plu) < 0)
                        {
                            Messages = ipList[j].IPAddress + "传秤失败，本次下传失败PLU组中第一个商品PLU为[" + plu[0].name + "] !";
                            ErrCollention(Messages);
                            BalanceResult.Message = Messages;
                            BalanceResult.Status = -1;
                            ListBalanceResult(BalanceResult);
                            goto labelexit;
                        }
                        Messages = string.Format("顶尖PS-15E{0} 传输完成", ipList[j].IPAddress);
                        ErrCollention(Messages);
                        BalanceResult.Message = Messages;
                        BalanceResult.Status = 1;
                        ListBalanceResult(BalanceResult);
                        Km_Log.WriteLog(ipList[j].IPAddress + "传秤成功！" + plu[0].name);
                    }
                    // When filledSlots is 0 every product went out in full groups, or none qualified, so
                    // only the completion message is reported.
                    if (filledSlots == 0)
                    {
                        Messages = string.Format("顶尖PS-15E{0} 传输完成", ipList[j].IPAddress);
                        ErrCollention(Messages);
                        BalanceResult.Message = Messages;
                        BalanceResult.Status = 1;
                        ListBalanceResult(BalanceResult);
                        Km_Log.WriteLog(ipList[j].IPAddress + "传秤成功！" + plu[0].name);
                    }
                    
                    // A second pass sends each non-empty item_component text as further message
                    // numbers, continuing from id. This runs only when the column exists. This
                    // pass does not require item_subno, and no record's message fields are set
                    // from these numbers.
                    foreach (DataRow dr in filter)
                    {
                        if ((dr["auto_flag"].ToString() == "1") && dr["item_no"].ToString() != "")
                        {
                            if (dt.Columns.Contains("item_component"))
                            {
                                string itemComponent = dr["item_component"].ToString();
                                StringBuilder record = new StringBuilder(itemComponent);
                                if (!string.IsNullOrWhiteSpace(itemComponent))
                                {
                                    Km_Log.WriteLog(ipList[j]?.ToString() + "传成分" + dr["item_no"].ToString() + ";" + itemComponent + ";");
                                    id = id + 1;
                                    // A failed send is reported, and the loop goes on with the
                                    // next row.
                                    long i = PBusTransferMessage(id, record, record.Length);
                                    Km_Log.WriteLog(ipList[j]?.ToString() + "传成分" + dr["item_no"].ToString() + "完成");
                                    if (i < 0)
                                    {
                                        Messages = ipList[j]?.ToString() + "传送商品[" + dr["item_no"].ToString() + "]的message1错误!";
                                        ErrCollention(Messages);
                                        BalanceResult.Message = Messages;
                                        BalanceResult.Status = -1;
                                        ListBalanceResult(BalanceResult);
                                    }
                                }

                            }
                        }
                    }
                    #region 远程秤传热键
                    // When HotKey is "YES", codes are sent in pages of 84, capped at 3 pages. idex
                    // is reused as the page count: 200 codes gives ceil(200/84) = 3.
                    if (Km_BalanceParm.HotKey == "YES")
                    {
                        I = lfcodeAll.Length;
                        idex = Convert.ToInt32(Math.Ceiling(Convert.ToDecimal(I) / 84));
                        //顶尖热键最多3页
                        if (idex > 3)
                        {
                            idex = 3;
                        }
                        for (m = 1; m <= idex; m++)
                        {
                            // A new table is made for each page. Index 0 stays zero, codes fill
                            // indexes 1 to factor, and the remaining indexes stay zero.
                            hotkey = new long[85];
                            if (m == 1)
                            {
                                // The first page takes codes 0 to 83, or fewer when there are
                                // fewer codes.
                                if (I <= 84)
                                {
                                    factor = I;
                                }
                                else
                                {
                                    factor = 84;
                                }

                                for (tempint = 1; tempint <= factor; tempint++)
                                {
                                    hotkey[tempint] = lfcodeAll[tempint - 1];
                                }

                                if (PBusTransferHotkey(hotkey, 0) < 0)
                                {
                                    Messages = ipList[j]?.ToString() + "热键第0页传输失败!";
                                    ErrCollention(Messages);
                                    BalanceResult.Message = Messages;
                                    BalanceResult.Status = -1;
                                    ListBalanceResult(BalanceResult);
                                }
                            }
                            if (m == 2)
                            {
                                // The second page takes codes from index 84 onward. With 100
                                // codes, factor is 16, so hotkey[1..16] gets lfcodeAll[84..99].
                                if (I <= 168)
                                {
                                    factor = I - 84;
                                }
                                else
                                {
                                    factor = 84;
                                }

                                for (tempint = 1; tempint <= factor; tempint++)
                                {
                                    hotkey[tempint] = lfcodeAll[tempint + 83];
                                }

                                if (PBusTransferHotkey(hotkey, 1) < 0)
                                {
                                    Messages = ipList[j]?.ToString() + "热键第1页传输失败!";
                                    ErrCollention(Messages);
                                    BalanceResult.Message = Messages;
                                    BalanceResult.Status = -1;
                                    ListBalanceResult(BalanceResult);
                                }
                            }
                            if (m == 3)
                            {
                                // The third page takes at most 56 codes, indexes 168 to 223. Codes
                                // beyond index 223 are not sent.
                                if (I <= 224)
                                {
                                    factor = I - 168;
                                }
                                else
                                {
                                    factor = 56;
                                }
                                for (tempint = 1; tempint <= factor; tempint++)
                                {
                                    hotkey[tempint] = lfcodeAll[tempint + 167];
                                }

                                if (PBusTransferHotkey(hotkey, 2) < 0)
                                {
                                    Messages = ipList[j]?.ToString() + "热键第2页传输失败!";
                                    ErrCollention(Messages);
                                    BalanceResult.Message = Messages;
                                    BalanceResult.Status = -1;
                                    ListBalanceResult(BalanceResult);
                                }
                            }
                        }
                    }
                    #endregion
                    // Reached after the hotkey step, or by goto after a failed group send. Either
                    // way the connected scale is disconnected before the next address.
                    labelexit:
                    PBusDisConnectEx(ipList[j].IPAddress);
                }
            }
            #endregion
            // Per-scale results have already been reported, so the return value does not show
            // whether any scale failed.
            return 1;
        }
    }
}
