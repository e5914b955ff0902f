/*
 * Connects a label scale to the program through the native rtscaledrv.dll and pbusdrv.dll drivers.
 * GetIpByIniFile and SetIpToIniFile keep a numbered list of scale addresses in an INI file whose
 * path IniDefaultStr sets. Balance_Exp turns table rows into plu_rts structs, formats each one
 * through the driver and writes the text to plu.txt. Balance_Trans handles each chosen scale in
 * turn: it connects, clears messages, sends items in groups of four with optional message texts,
 * sends up to three hotkey pages, and then disconnects. Results and errors are reported through
 * the inherited Messages and BalanceResult members, using ErrCollention and ListBalanceResult.
 */
using Km_ProxyBalance;
using veltaren.Model;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace veltaren.TelvaTo
{
    /// <summary>
    /// 容大条码秤RLS1000 接口
    /// 20190823 给秤的Message列赋默认值1
    /// 20190909 支持一台秤的图片过滤
    /// </summary>
    public class Km_Rls1000 : VeltaRenlass
    {
        /// <summary>
        /// The value has the form code:label*class. The text before '*' is the type label stored in
        /// each IPModle, compared in Balance_Trans and used as the section name deleted in
        /// SetIpToIniFile. Every Substring(0, IndexOf("*")) here depends on the '*' being present.
        /// </summary>
        public static string BalanceType = "1301:容大条码秤(RLS1000)*Km_Rls1000";

        /// <summary>
        /// 删除所有商品
        /// </summary>
        /// <returns></returns>
        [DllImport("rtscaledrv.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int rtscaleClearPLUData();

        /// <summary>
        /// 下传PLU 批量传输
        /// </summary>
        /// <param name="PPLUCluster"></param>
        /// <returns></returns>
        [DllImport("rtscaledrv.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int rtscaleTransferPLUCluster([MarshalAs(UnmanagedType.LPArray, SizeConst = 4)]plu_rts[] PPLUCluster);

        /// <summary>
        /// PLU字符串除编码部分
        /// </summary>
        /// <param name="LPPLU"></param>
        /// <param name="LPStr"></param>
        /// <returns></returns>
        [DllImport("rtscaledrv.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int rtscalePLUToStr(plu_rts[] LPPLU, StringBuilder LPStr);

        /// <summary>
        /// 连接
        /// </summary>
        /// <returns></returns>
        [DllImport("rtscaledrv.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern long rtscaleConnect(ref string RefLFZKFileName, ref string RefCFGFileName, long SerialNO,
            ref string CommName, int BaudRate);

        /// <summary>
        /// Takes the font table file, the config file and the scale IP as builders. Balance_Trans
        /// treats a negative return as a failed connection.
        /// </summary>
        [DllImport("rtscaledrv.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern long rtscaleConnectEx(StringBuilder lfzkFile, StringBuilder cfgFile, StringBuilder IPAddr);

        /// <summary>
        /// Balance_Trans calls this with the same IP builder it connected with, after a scale's
        /// transfer ends or a group send fails.
        /// </summary>
        [DllImport("rtscaledrv.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern long rtscaleDisConnectEx(StringBuilder IPAddr);

        [DllImport("rtscaledrv.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern long rtscaleDisConnect(long SerialNO);

        /// <summary>
        /// 下传热键,调用时需要传入PLU列表, 每页最多84个热键
        /// </summary>
        /// <param name="HotkeyTable"></param>
        /// <param name="TableIndex"></param>
        /// <returns></returns>
        [DllImport("rtscaledrv.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern long rtscaleTransferHotkey(List<long> HotkeyTable, int TableIndex);

        /// <summary>
        /// Comes from pbusdrv.dll, not rtscaledrv.dll. Balance_Trans passes it an 84-slot array and
        /// a page index from 0 to 2.
        /// </summary>
        [DllImport("pbusdrv.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int PBusTransferHotkey(long[] HotkeyTable, int TableIndex);
        /// <summary>
        /// 清除RTS超市秤的所用信息
        /// </summary>
        /// <returns></returns>
        [DllImport("rtscaledrv.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int rtscaleClearMessage();

        /// <summary>
        /// 下传信息，信息最多16条，调用时需要传入信息列表
        /// </summary>
        /// <param name="id"></param>
        /// <param name="pmessage"></param>
        /// <param name="datalen"></param>
        /// <returns></returns>
        [DllImport("rtscaledrv.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int rtscaleTransferMessage(int id, StringBuilder pmessage, int datalen);
        /// <summary>
        /// Sequential layout with Pack = 1 puts the fields in declaration order without padding.
        /// Reordering fields or changing a MarshalAs type changes the bytes the native driver
        /// reads.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct plu_rts
        {
            public string PluName;

            [MarshalAs(UnmanagedType.I4)]
            public int Lfcode;//下传的Key
            public string Code;

            [MarshalAs(UnmanagedType.I4)]
            public int BarCodel;//条码格式　参见2.3 
            [MarshalAs(UnmanagedType.I4)]
            public int UnitPrice;//单价  单位分
            [MarshalAs(UnmanagedType.I4)]
            public int WeightUnit;// 称重单位 　　０斤 １公斤  ２磅  ３公两  4个
            [MarshalAs(UnmanagedType.I4)]
            public int Deptment;//本商品将由哪台秤管理 数据范围 　0~255 
            [MarshalAs(UnmanagedType.R8)]
            public double Tare;//去皮重量
            [MarshalAs(UnmanagedType.I4)]
            public int ShlefTime;//保质期
            [MarshalAs(UnmanagedType.I4)]
            public int PackageType;  //打包方式 参见2.3
            [MarshalAs(UnmanagedType.R8)]
            public double PackageWeight;   //打包重量 
            [MarshalAs(UnmanagedType.I4)]
            public int Tolerance;   //允许误差值 减重误差 图片ID
            /// <summary>
            /// Balance_Trans sets this to the id of a message sent with rtscaleTransferMessage, or
            /// to 1 when the row has none. Balance_Exp sets it to a running row index instead.
            /// </summary>
            public byte Message1;   //提示信息1
            /// <summary>
            /// The reserved fields, Multilabel, Rebate and Account are never assigned here, so they
            /// keep the zero values from new plu_rts().
            /// </summary>
            public byte Reserved;
            [MarshalAs(UnmanagedType.I2)]
            public short Reserved1;   //保留参数    
            public byte Message2;   //提示信息2
            public byte Reserved2;
            public byte Multilabel;   //是否打印多张标签
            public byte Rebate;   //是否打折
            [MarshalAs(UnmanagedType.I4)]
            public int Account; //保留
        }




        /// <summary>
        /// The INI methods read and write DefaultIpFile, so they depend on the path set here. The
        /// file sits under Km_BalanceParm.FileDir, and so does the plu.txt path that Balance_Exp
        /// also writes.
        /// </summary>
        public override void IniDefaultStr()
        {
            DefaultIpFile = Km_BalanceParm.FileDir + "\\RLS1000.ini";
            DefaultPlu = Km_BalanceParm.FileDir + "\\plu.txt";
            DefaultMemo = "本款秤支持直接传秤，配置文件" + DefaultIpFile;
            DefaultNotes = "确保程序目录下存在接口文件EHEScaleCMD.exe和eldevicesdk.dll";
        }
        /// <summary>
        /// 通过INI文件获取IP配置
        /// </summary>
        /// <returns></returns>
        public override List<IPModle> GetIpByIniFile()
        {
            // This instance is built without a file name. Every call below therefore passes
            // DefaultIpFile explicitly.
            Km_IniFile ikit = new Km_IniFile();
            List<IPModle> ipList = new List<IPModle>();
            // On first use, a template is written: a CONFIG section with the install path, a
            // comma-separated IP list and version, two numbered scale sections with configs=1, and
            // trailing notes.
            if (!File.Exists(DefaultIpFile))
            {
                string ipStr = "[CONFIG]\r\n容大RSL1000条码标签秤软件LBMNC安装路径=" + Km_BalanceParm.FileDir + "\\" + "\r\n容大RSL1000条码标签秤IP地址=192.168.252.123,192.168.252.124" + "\r\nversion=1\r\n\r\n\r\n[1]\r\nIP=192.168.252.123\r\nconfigs=1\r\n\r\n[2]\r\nIP=192.168.252.124\r\nconfigs=1\r\n\r\n注意\r\n请正确输入容大条码标签秤软件LBMNC2的安装路径，这样才能取到正确的配置!\r\n多台秤时，增加多个ip即可!";
                // Encoding.Default is the system ANSI code page on .NET Framework, so the Chinese
                // key names are stored in that code page.
                byte[] one = Encoding.Default.GetBytes(ipStr.ToString());
                System.IO.FileStream tas = new System.IO.FileStream(DefaultIpFile, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                tas.Write(one, 0, one.Length);
                tas.Flush();
                tas.Close();
            }
            if (File.Exists(DefaultIpFile))
            {
                // version=1 is rewritten on every call, including when the file already existed.
                ikit.WriteStringByFile(DefaultIpFile, "CONFIG", "version", "1");
                // Sections [1] to [50] are read in order, and the first section with an empty or
                // missing IP stops the scan. For example, sections [1], [2] and [4] yield only two
                // scales.
                for (int i = 1; i <= 50; i++)
                {
                    string ipString = ikit.ReadStringByFile(DefaultIpFile, i.ToString(), "IP", "");
                    if(ipString == "")
                    {
                        break;
                    }
                    // configs defaults to "0", so a section without it is loaded as not chosen.
                    // BalanceName is the section number, and Port is empty when absent.
                    IPModle modle = new IPModle()
                    {
                        IsChoose = ikit.ReadStringByFile(DefaultIpFile, i.ToString(), "configs", "0"),
                        IPAddress = ipString,
                        BalanceName = i.ToString(),
                        Port = ikit.ReadStringByFile(DefaultIpFile, i.ToString(), "PORT", ""),
                        BalanceType = BalanceType.Substring(0,BalanceType.IndexOf("*"))
                    };
                    GetIPMemo(modle);
                    ipList.Add(modle);
                }
            }
            return ipList;
        }


        /// <summary>
        /// 把配置信息写入INI文件
        /// </summary>
        /// <param name="ipLIst"></param>
        public override void SetIpToIniFile(List<IPModle> ipLIst)
        {
            // A null or empty list returns before either INI file is opened, so nothing is written
            // or deleted.
            if(ipLIst == null)
            {
                return;
            }
            if(ipLIst.Count == 0)
            {
                return;
            }
            Km_IniFile ikit = new Km_IniFile(DefaultIpFile);
            // ikit2 opens the shared Km_BalanceParm.IniFileName and removes the section named by
            // this scale type's label.
            Km_IniFile ikit2 = new Km_IniFile(Km_BalanceParm.IniFileName);
            ikit2.DeleteSection(BalanceType.Substring(0, BalanceType.IndexOf("*")));
            string ipStr = "";
            // Entry k goes to section k+1, which renumbers the scales from 1 with no gaps. This
            // suits the reader's stop-at-first-empty-IP scan.
            for (int k = 0; k < ipLIst.Count; k++)
            {
                IPModle ipm = ipLIst[k];
                ikit.WriteStringByFile(DefaultIpFile, (k + 1).ToString(), "IP", ipm.IPAddress);
                ikit.WriteStringByFile(DefaultIpFile, (k + 1).ToString(), "PORT",ipm.Port);
                ikit.WriteStringByFile(DefaultIpFile, (k + 1).ToString(), "configs", ipm.IsChoose);
                SetIPMemo(ipm);
                // Only chosen scales join the CONFIG IP list. For example, scales A, B and C
                // chosen as 1, 0, 1 give "A,C," and the trim below leaves "A,C".
                if (ipm.IsChoose=="1")
                {
                    ipStr += ipm.IPAddress + ",";
                }
            }
            ipStr = ipStr.TrimEnd(',');
            // Balance_Trans reads this key to check that an IP list is configured.
            ikit.WriteStringByFile(DefaultIpFile, "CONFIG", "容大RSL1000条码标签秤IP地址", ipStr);
            // Numbered sections above the list count, up to [100], are deleted so that entries
            // from an earlier, longer list are not read back. For example, a list of 3 deletes [4]
            // to [100].
            int iccc = 100;
            for (int i = 1; i <= iccc; i++)
            {
                if(i > ipLIst.Count)
                {
                    ikit.DeleteSection(i.ToString());
                }
            }
        }




        //生成本地商品文件
        public override bool Balance_Exp(DataTable dt, IPModle mode = null)
        {
            // rtscalePLUToStr needs the driver DLL, so a missing file is reported with Status -1
            // and false is returned before any row is read.
            if (!File.Exists(Km_BalanceParm.FileDir + "\\RTSCALEDRV.DLL"))
            {
                Messages = Km_BalanceParm.FileDir + "\\RTSCALEDRV.DLL不存在系统请检查!";
                ErrCollention(Messages);
                BalanceResult.Message = Messages;
                BalanceResult.Status = -1;
                ListBalanceResult(BalanceResult);
                return false;
            }
            // An empty table only shows a notice. Processing still continues, an empty plu.txt is
            // written, and true is returned.
            if (dt.Rows.Count < 1)//无数据
            {
                MessageBox.Show("没有可以导出的数据!", "提示信息");
            }
            // i advances only for exported rows, and each exported row's Message1 is set from it.
            int i = 0;
            StringBuilder strBulder = new StringBuilder();
            foreach (DataRow dr in dt.Rows)
            {

                // rtscalePLUToStr takes an array, so each item is wrapped in a one-element array.
                plu_rts[] pt1 = new plu_rts[1];//创建数组结构
                plu_rts pt;
                pt = new plu_rts();
                if (dr["auto_flag"].ToString()!="1")
                {
                    continue;
                }
                //数据信息赋值
                pt.PluName = dr["item_name"].ToString().Trim();
                // Lfcode is id when id is at least 1. Otherwise it is the last six characters of
                // item_subno after left-padding with zeros: "123" becomes "000000123", then
                // "000123", giving 123, while "12345678" gives 345678.
                if (Km_ConverHelper.ToInt32(dr["id"]) >= 1)
                {
                    pt.Lfcode = Km_ConverHelper.ToInt32(dr["id"]);//下传的Key
                }
                else
                {
                    pt.Lfcode = Km_ConverHelper.ToInt32((("000000" + dr["item_subno"].ToString()).Substring(("000000" + dr["item_subno"].ToString()).Length - 6, 6)));//下传的Key
                }
                
                // Code is item_subno when the SXM setting is "1", and id otherwise.
                pt.Code = Km_BalanceParm.SXM == "1" ? dr["item_subno"].ToString().Trim() : dr["id"].ToString();
                // The "00" prefix turns an empty bartype into "00". A result of 0 is replaced by
                // format 40.
                int codeT = Km_ConverHelper.ToInt32("00" + dr["bartype"].ToString());//条码格式　参见
                codeT = codeT == 0 ? 40 : codeT;
                pt.BarCodel = codeT;
                // spec_price is used only when it is nonzero and the SpecPrice setting is "1";
                // otherwise sale_price is used. The price is rounded to 2 places in decimal, which
                // defaults to banker's rounding, and then converted to fen. For example, 12.345
                // becomes 12.34 and then 1234.
                if (dr["spec_price"] == null || Km_ConverHelper.ToDecimal(dr["spec_price"]) == 0 || Km_BalanceParm.SpecPrice != "1")
                {
                    pt.UnitPrice = Km_ConverHelper.ToInt32(Math.Round(Km_ConverHelper.ToDecimal(dr["sale_price"]), 2) * 100);//单价  单位分
                }
                else
                {
                    pt.UnitPrice = Km_ConverHelper.ToInt32(Math.Round(Km_ConverHelper.ToDecimal(dr["spec_price"]), 2) * 100);//单价  单位分
                }
                // A DBNull cell is not null, but its ToString() is "", so it also takes this
                // branch. Export uses unit 4 here, while Balance_Trans uses the configured
                // default.
                if (dr["unit"] == null || dr["unit"].ToString() == "")
                {
                    pt.WeightUnit = Km_ConverHelper.ToInt32(4);//称重单位 ０斤 １公斤  ２磅  ３公两  4个
                }
                else
                {
                    pt.WeightUnit = Km_ConverHelper.ToInt32(dr["unit"]);//称重单位 ０斤 １公斤  ２磅  ３公两  4个
                }
                // Here the whole padded partno is converted. Balance_Trans keeps only its last two
                // digits.
                pt.Deptment = Km_ConverHelper.ToInt32("00" + dr["partno"].ToString());//本商品将由哪台秤管理 数据范围 　0~255 
                pt.Tare = dr["tare"] == null ? 0 : Km_ConverHelper.ToDouble(dr["tare"]);//去皮重量
                pt.ShlefTime = Km_ConverHelper.ToInt32("000" + dr["valid_days"].ToString());//保质期
                pt.PackageType = Km_ConverHelper.ToInt32("0" + dr["packtype"].ToString());//打包方式
                pt.PackageWeight = Km_ConverHelper.ToDouble(dr["packweight"]);//打包重量
                pt.Tolerance = Km_ConverHelper.ToInt32("00" + dr["packerror"].ToString());//允许误差值
                pt.Message1 = (byte)i;//提示信息1

                pt1[0] = pt;
                // The builder is given room for the driver to write the formatted item text into.
                StringBuilder ptStr = new StringBuilder(2500);
                rtscalePLUToStr(pt1, ptStr);
                strBulder.AppendLine(ptStr.ToString());
                i++;
            }
            // The path written is the same as DefaultPlu, and each item takes one line.
            VeltaRenlass.Writefile(Km_BalanceParm.FileDir + "\\plu.txt", strBulder.ToString());
            // The success notice is suppressed when any of the three automatic-transfer settings
            // is "1".
            if (Km_BalanceParm.AutoTrans != "1"&& Km_BalanceParm.DWT_Trans != "1"&& Km_BalanceParm.GD_Trans != "1")
            {
                MessageBox.Show("已经成功导出商品文件到" + DefaultPlu, "提示信息");
            }
            return true;
        }




        //发送商品以及热键信息至秤
        public override int Balance_Trans(DataTable dt)
        {
            string LBMNCPath = "";//LBMNC路径
            string BalanceIps = "";

            string LfzkFile = "";//lfzk,dat文件路径
            string CfgFlie = "";//system.cfg文件路径
            string EnablePic = "";//是否启用图片
            // The file read is the same RLS1000.ini that DefaultIpFile names. The IP list read
            // from it is used only for the configuration check below; the scales actually
            // contacted come from Km_BalanceParm.ListIPAddress.
            Km_IniFile ini = new Km_IniFile(Km_BalanceParm.FileDir + "\\RLS1000.ini");
            LBMNCPath = ini.ReadString("CONFIG", "容大RSL1000条码标签秤软件LBMNC安装路径", "");
            BalanceIps = ini.ReadString("CONFIG", "容大RSL1000条码标签秤IP地址", "0.0.0.0");
            // rls_area in balance.ini, which defaults to "1", decides whether row message texts
            // are sent to the scale.
            EnablePic = ini.ReadStringByFile(Km_BalanceParm.FileDir + "\\balance.ini", "app_env", "rls_area", "1");
            long[] HKTablePiecesSt = null, HKTableSt = null;
            long SKU, Pages, PageCount, PageCountSt;
            int cnt = 0;
            // A new result object is created for each call and reused for every scale, so Ip,
            // Message and Status are overwritten as each scale is handled.
            BalanceResult = new Model.RespBalanceResult();
            // An empty install path or the default IP value stops the whole transfer before any
            // file check or connection.
            if (LBMNCPath == "" || BalanceIps == "0.0.0.0")
            {
                Messages = "LBMNC安装路径 或 容大RSL1000标签条码秤IP地址 配置错误!";
                ErrCollention(Messages);
                BalanceResult.Message = Messages;
                BalanceResult.Status = -1;
                ListBalanceResult(BalanceResult);
                return -1;
            }
            // The driver DLL, SYSTEM.CFG and LFZK.DAT must all exist in FileDir. Each check
            // returns -1 before any scale is contacted.
            CfgFlie = Km_BalanceParm.FileDir + "\\SYSTEM.CFG";
            LfzkFile = Km_BalanceParm.FileDir + "\\LFZK.DAT";
            if (!File.Exists(Km_BalanceParm.FileDir + "\\RTSCALEDRV.DLL"))
            {
                Messages = Km_BalanceParm.FileDir + "\\RTSCALEDRV.DLL不存在系统请检查!";
                ErrCollention(Messages);
                BalanceResult.Message = Messages;
                BalanceResult.Status = -1;
                ListBalanceResult(BalanceResult);
                return -1;
            }
            if (!File.Exists(CfgFlie))
            {
                Messages = Km_BalanceParm.FileDir + "\\SYSTEM.CFG不存在系统请检查!";
                ErrCollention(Messages);
                BalanceResult.Message = Messages;
                BalanceResult.Status = -1;
                ListBalanceResult(BalanceResult);
                return -1;
            }
            if (!File.Exists(LfzkFile))
            {
                Messages = "生鲜字库表文件LFZK.DAT不在目录!";
                ErrCollention(Messages);
                BalanceResult.Message = Messages;
                BalanceResult.Status = -1;
                ListBalanceResult(BalanceResult);
                return -1;
            }
            long res;
            long PluCountOld = 0;
            int msgID = 0;
            string iP;
            string notTs;//记录未有条码的PLU信息
            List<plu_rts> ListPlu = new List<plu_rts>();//存放update商品临时集合
            // This four-slot buffer matches the SizeConst = 4 cluster marshaling of
            // rtscaleTransferPLUCluster. It is filled from slot 0 and sent when full.
            plu_rts[] pt1 = new plu_rts[4];
            // These builders are created once and passed to the connect call for every scale.
            StringBuilder lfzk = new StringBuilder(LfzkFile);
            StringBuilder cfgz = new StringBuilder(CfgFlie);
            // This default weighing unit is used for rows whose unit cell is empty.
            string widUnit = Km_BalanceParm.DefalutSetValue[7].strDisplay.ToString();
            for (int va = 0; va < Km_BalanceParm.ListIPAddress.Count; va++)
            {
                iP = Km_BalanceParm.ListIPAddress[va].IPAddress;
                // A scale is handled only if it is chosen and its type label matches the text of
                // BalanceType before '*'.
                if (Km_BalanceParm.ListIPAddress[va].IsChoose != "1" || Km_BalanceParm.ListIPAddress[va].BalanceType != BalanceType.Substring(0, BalanceType.IndexOf("*")))
                {
                    continue;
                }
                BalanceResult.Ip = iP;
                // ItemCount reports all table rows, counted before the per-scale filter is
                // applied.
                BalanceResult.ItemCount = dt.Rows.Count.ToString();
                ListBalanceResult(BalanceResult);
                StringBuilder ip = new StringBuilder(iP);

                // The connect call is made first, then the address is pinged. A negative connect
                // result or a failed ping skips this scale.
                res = rtscaleConnectEx(lfzk, cfgz, ip);
                bool isPing = PingIp(iP);
                Km_Log.WriteLog(LfzkFile + CfgFlie + "RT传称IP：" + Km_BalanceParm.ListIPAddress[va].IPAddress + "||结果：" + res.ToString(), "", null);
                if (res < 0 || isPing == false)
                {
                    Messages = "连接秤" + iP + "失败!";
                    ErrCollention(Messages);
                    BalanceResult.Message = Messages;
                    BalanceResult.Status = -1;
                    ListBalanceResult(BalanceResult);
                    continue;//执行下一台秤
                }
                else
                {
                    //清除秤上所用信息
                    res = rtscaleClearMessage();
                    if (res < 0)
                    {
                        Messages = "秤[" + iP + "]清除信息失败！";
                        ErrCollention(Messages);
                    }
                    Km_Log.WriteLog("IP:" + iP+"--清除Message结果：" + res.ToString(), "", null);
                    // GetFilterRows applies this scale's own filter conditions to the table.
                    DataRow[] rows = GetFilterRows(dt, Km_BalanceParm.ListIPAddress[va]);
                    // The group count and message id are reset for each scale, so every scale's
                    // messages are numbered from 1 and its groups start empty.
                    PluCountOld = 0;
                    msgID = 0;
                    if (rows.Length == 0)
                    {
                        Messages = "秤" + iP + "传输失败!IP设置的过滤条件后没有可传输的数据!";
                        ErrCollention(Messages);
                        BalanceResult.Message = Messages;
                        BalanceResult.Status = -1;
                        ListBalanceResult(BalanceResult);
                        continue;//执行下一台秤
                    }
                    // The completion message inside the loop is collected only when this final row
                    // also fills a group of four.
                    DataRow drLast = rows.Last();
                    bool transFailed = false;
                    foreach (DataRow dr in rows)
                    {
                        string itNo = dr["item_no"].ToString().Trim();
                        notTs = dr["item_subno"].ToString().Trim();
                        // Rows with an empty item_no or item_subno are skipped here, in addition
                        // to auto_flag, which is stricter than in Balance_Exp.
                        if (itNo == "" || notTs == "" || dr["auto_flag"].ToString()!="1")
                        {
                            continue;
                        }
                        //数据信息赋值
                        plu_rts pt = new plu_rts();
                        pt.PluName = dr["item_name"].ToString().Trim();

                        if (Km_ConverHelper.ToInt32(dr["id"]) >= 1)
                        {
                            pt.Lfcode = Km_ConverHelper.ToInt32(dr["id"]);//下传的Key
                        }
                        else
                        {
                            pt.Lfcode = Km_ConverHelper.ToInt32((("000000" + dr["item_subno"].ToString()).Substring(("000000" + dr["item_subno"].ToString()).Length - 6, 6)));//下传的Key
                        }

                        pt.Code = Km_BalanceParm.SXM == "1" ? dr["item_subno"].ToString().Trim() : dr["id"].ToString();
                        int codeT = Km_ConverHelper.ToInt32("00" + dr["bartype"].ToString());//条码格式　参见
                        codeT = codeT == 0 ? 40 : codeT;
                        pt.BarCodel = codeT;
                        if (dr["spec_price"] == null || Km_ConverHelper.ToDecimal(dr["spec_price"]) == 0 || Km_BalanceParm.SpecPrice != "1")
                        {
                            pt.UnitPrice = Km_ConverHelper.ToInt32(Math.Round(Km_ConverHelper.ToDecimal(dr["sale_price"]), 2) * 100);//单价  单位分
                        }
                        else
                        {
                            pt.UnitPrice = Km_ConverHelper.ToInt32(Math.Round(Km_ConverHelper.ToDecimal(dr["spec_price"]), 2) * 100);//单价  单位分
                        }
                        if (dr["unit"] == null || dr["unit"].ToString() == "")
                        {
                            pt.WeightUnit = Km_ConverHelper.ToInt32(widUnit);//称重单位 ０斤 １公斤  ２磅  ３公两  4个
                        }
                        else
                        {
                            pt.WeightUnit = Km_ConverHelper.ToInt32(dr["unit"]);//称重单位 ０斤 １公斤  ２磅  ３公两  4个
                        }
                        // Only the last two digits of the zero-padded partno are kept: "5" becomes
                        // "005", then "05", giving 5, and "123" gives 23.
                        pt.Deptment = Km_ConverHelper.ToInt32(("00" + dr["partno"].ToString()).Substring(("00" + dr["partno"].ToString()).Length - 2, 2));//本商品将由哪台秤管理 数据范围 　0~255 
                        pt.Tare = dr["tare"] == null ? 0 : Km_ConverHelper.ToDouble(dr["tare"]);//去皮重量
                        
                        pt.ShlefTime = Km_ConverHelper.ToInt32("000" + dr["valid_days"].ToString());//保质期
                        // Only the last character of packtype is kept, so "12" gives 2 and an
                        // empty value gives 0.
                        pt.PackageType = Km_ConverHelper.ToInt32(("0" + dr["packtype"].ToString()).Substring(("0" + dr["packtype"].ToString()).Length - 1, 1));//打包方式
                        pt.PackageWeight = Km_ConverHelper.ToDouble(dr["packweight"]);//打包重量
                        // packerror keeps its last two digits, in the same way as partno.
                        pt.Tolerance = Km_ConverHelper.ToInt32(("00" + dr["packerror"].ToString()).Substring(("00" + dr["packerror"].ToString()).Length - 2, 2));//允许误差值
                        // With pictures enabled, up to 16 rows that have other2 text each get the
                        // next id, from 1 to 16, and that text is sent to the scale under the id.
                        // Every other row, including rows past the sixteenth message, gets
                        // Message1 = 1.
                        if (dr["other2"].ToString()!=""&&EnablePic=="1"&&msgID < 16)
                        {
                            msgID++;
                            pt.Message1 = (byte)msgID;//提示信息1
                            string strMsg = dr["other2"].ToString();
                            StringBuilder sbmSG = new StringBuilder(strMsg);
                            // The builder's character count is passed as the length. A negative
                            // result is only collected and logged.
                            res = rtscaleTransferMessage(msgID, sbmSG, sbmSG.Length);
                            Km_Log.WriteLog("IP:" + iP + "--Message调用结果：" + res .ToString()+ "--"+ strMsg, "", null);

                            if (res < 0)
                            {
                                Messages = "Message调用失败！";
                                ErrCollention(Messages);
                            }
                        }
                        else
                        {
                            pt.Message1 = 1;//提示信息1
                        }
                        PluCountOld += 1;
                        ListPlu.Add(pt);
                        pt1[PluCountOld - 1] = pt;
                        // Items are sent in groups of four. For example, 10 transferable rows give
                        // two full groups inside the loop, and the remaining 2 are sent after it.
                        if (PluCountOld == 4)
                        {
                            // A failed group stops this scale. The code sets the flag, disconnects
                            // after the loop, and moves on to the next scale.
                            res = rtscaleTransferPLUCluster(pt1);
                            if (res < 0)
                            {
                                Messages = iP + "传秤失败，本次下传失败PLU组中第一个商品PLU为[" + pt1[0].PluName + "] !";
                                ErrCollention(Messages);
                                BalanceResult.Message = Messages;
                                BalanceResult.Status = -1;
                                ListBalanceResult(BalanceResult);
                                transFailed = true;
                                break;
                            }
                            if (drLast==dr)
                            {
                                Messages = string.Format("容大条码秤(RLS1000){0} 传输完成", iP);
                                ErrCollention(Messages);
                            }
                            Km_Log.WriteLog(iP + "传秤成功！"+ pt1[0].PluName, "", null);

                            ListPlu = new List<plu_rts>();
                            PluCountOld = 0;
                            // The group count is reset and the buffer is cleared, so a later
                            // partial group sends default-valued structs in its unused slots.
                            Array.Clear(pt1, 0, pt1.Length);
                        }
                    }
                    if (transFailed)
                    {
                        rtscaleDisConnectEx(ip);
                        continue;
                    }
                    // The last partial group is sent here. Status 1 is reported only through this
                    // branch, so a run that ends on a full group only collects the completion
                    // message from inside the loop.
                    if (PluCountOld > 0)//未传输的下传  不和往前的下传的重叠
                    {
                        res = rtscaleTransferPLUCluster(pt1);
                        if (res < 0)
                        {
                            Messages = iP + "传秤失败，本次下传失败PLU组中第一个商品PLU为[" + pt1[0].PluName + "] !";
                            ErrCollention(Messages);
                            BalanceResult.Message = Messages;
                            BalanceResult.Status = -1;
                            ListBalanceResult(BalanceResult);
                            rtscaleDisConnectEx(ip);
                            continue;
                        }
                        else
                        {
                            Messages = string.Format("容大条码秤(RLS1000){0} 传输完成", iP);
                            ErrCollention(Messages);
                            BalanceResult.Message = Messages;
                            BalanceResult.Status = 1;
                            ListBalanceResult(BalanceResult);
                            Km_Log.WriteLog(iP + "传秤成功！" + pt1[0].PluName, "", null);
                        }
                        
                    }
                    if (Km_BalanceParm.HotKey == "YES")//需要下传热键
                    {
                        int m = 0;
                        // Sorting dt.DefaultView changes the view that other users of this table
                        // see. The row order comes from flow_id, and only rows that passed this
                        // scale's filter are kept, including rows the item loop skipped.
                        DataView dv = dt.DefaultView;
                        dv.Sort = "flow_id ASC";
                        DataTable sort_dt = dv.ToTable();
                        DataRow[] hkRows = dv.Cast<DataRowView>().Select(v => v.Row).Where(r => rows.Contains(r)).ToArray();
                        HKTableSt = new long[hkRows.Length];
                        HKTablePiecesSt = new long[84];
                        for (int k = 0; k < hkRows.Length; k++)
                        {
                            DataRow dr = hkRows[k];

                            //数据信息赋值
                            if (m < hkRows.Length)
                            {
                                // The hotkey value is flow_id when it is at least 1. Otherwise it
                                // is the last six digits of the zero-padded item_subno, as with
                                // Lfcode.
                                if (Km_ConverHelper.ToInt32(dr["flow_id"]) >= 1)
                                {
                                    HKTableSt[m] = Km_ConverHelper.ToInt32(dr["flow_id"]);
                                }
                                else
                                {
                                    string itNott = "000000" + dr["item_subno"].ToString();
                                    HKTableSt[m] = Km_ConverHelper.ToInt32(itNott.Substring(itNott.Length - 6));
                                }
                                m += 1;
                            }
                        }
                        dv.Sort = "item_no ASC";
                        DataTable sort_dt2 = dv.ToTable();
                        //台称热键下传商品条数

                        SKU = HKTableSt.Length;
                        // The page count is the hotkey count divided by 84 and rounded up, capped
                        // at 3. For example, 90 hotkeys give 2 pages and 200 give 3.
                        PageCount = Convert.ToInt32(Math.Ceiling(Convert.ToDecimal(SKU / 84d)));//热键下传页码
                        if (PageCount > 3)
                        {
                            PageCount = 3;
                        }
                        for (PageCountSt = 1; PageCountSt <= PageCount; PageCountSt++)
                        {
                            // The page buffer is zeroed before each page, so a short page sends
                            // zeros in its unused slots.
                            Array.Clear(HKTablePiecesSt, 0, HKTablePiecesSt.Length);
                            if (PageCountSt == 1)
                            {
                                // Page 0 holds entries 0 to 83, or fewer when there are 84 or
                                // fewer hotkeys.
                                if (SKU <= 84) { Pages = SKU; }
                                else { Pages = 84; }
                                for (cnt = 0; cnt < Pages; cnt++)
                                {
                                    HKTablePiecesSt[cnt] = HKTableSt[cnt];
                                }
                                res = PBusTransferHotkey(HKTablePiecesSt, 0);
                                if (res < 0)
                                {
                                    Messages = iP + "热键第0页传输失败!";
                                    ErrCollention(Messages);

                                }
                            }
                            if (PageCountSt == 2)
                            {
                                // Page 1 holds entries 84 to 167. For example, 100 hotkeys put 16
                                // entries on this page.
                                if (SKU <= 168) { Pages = SKU - 84; }
                                else { Pages = 84; }
                                for (cnt = 0; cnt < Pages; cnt++)
                                {
                                    HKTablePiecesSt[cnt] = HKTableSt[cnt + 84];
                                }
                                res = PBusTransferHotkey(HKTablePiecesSt, 1);
                                if (res < 0)
                                {
                                    Messages = iP + "热键第1页传输失败!";
                                    ErrCollention(Messages);
                                }
                            }
                            if (PageCountSt == 3)
                            {
                                // Page 2 takes at most 56 entries, from 168 to 223, so at most 224
                                // hotkeys are sent. For example, 250 hotkeys send entries 168 to
                                // 223 here and drop the rest.
                                if (SKU <= 224) { Pages = SKU - 168; }
                                else { Pages = 56; }
                                for (cnt = 0; cnt < Pages; cnt++)
                                {
                                    HKTablePiecesSt[cnt] = HKTableSt[cnt + 168];
                                }
                                res = PBusTransferHotkey(HKTablePiecesSt, 2);
                                if (res < 0)
                                {
                                    Messages = iP + "热键第2页传输失败!";
                                    ErrCollention(Messages);
                                }
                            }
                        }
                    }
                    // The scale is disconnected only after both the items and the hotkeys have
                    // been sent.
                    rtscaleDisConnectEx(ip);
                }
            }
            // The method returns 1 once the scale loop finishes, whatever happened to each scale.
            // Per-scale outcomes are reported only through BalanceResult and ErrCollention.
            return 1;
        }

    }
}
