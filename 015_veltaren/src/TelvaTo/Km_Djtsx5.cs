/*
 * Exports goods rows into tab-separated product, hotkey, group and note text files under C:\ and
 * sends them to TSX5 touch scales through the native AclasSDK_TSX5 library. Scale addresses live
 * in an ini file. GetIpByIniFile reads its numbered sections into IPModle objects, and
 * SetIpToIniFile rewrites them. Balance_Trans walks the selected scales of this type and calls
 * Balance_Exp for each one, rebuilding the files from that scale's filtered rows. It then
 * initializes the SDK, sends up to four files in a fixed order and finalizes. The static ClsLen,
 * set while the ini is read, decides how many leading characters of a class number become the
 * group code.
 */
using veltaren.TelvaTo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;

namespace veltaren.TelvaTo
{
    /// <summary>
    /// 顶尖触控TSX5
    /// </summary>
    public class Km_Djtsx5 : VeltaRenlass
    {
        //TSX5专属接口
        //初始化函数
        [DllImport("AclasSDK_TSX5.dll", EntryPoint = "AclasSDK_Initialize")]
        public extern static bool AclasSDK_Initialize(System.Reflection.Pointer Adjuct = null);

        //释放资源函数
        [DllImport("AclasSDK_TSX5.dll", EntryPoint = "AclasSDK_Finalize", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public extern static long AclasSDK_Finalize_TSX5();

        //LSDK 回调函数(7104版本后，只支持动态连接,静态连接不支持)
        [DllImport("AclasSDK_TSX5.dll", EntryPoint = "TASSDKOnProgressEven", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public extern static string TASSDKOnProgressEvent_TSX5(uint nErrorCode, uint Index, uint Total, ref StringBuilder lpUserData);

        //传称线程阻塞操作{阻塞至任务完成，超时退出，不会中途退出}
        [DllImport("AclasSDK_TSX5.dll", EntryPoint = "AclasSDK_Sync_ExecTaskA_PB", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public extern static long AclasSDK_Sync_ExecTaskA_PB_TSX5(StringBuilder Addr, long Port, long ProtocolType,
     long ProcType, uint DataType, StringBuilder FileName);

        //停止任务{放TPrinter_ConnectTerminal之前，停止正在执行的任务AclasSDK_Sync_ExecTaskA_PB,
        //      释放未执行的异步任务AclasSDK_ExecTaskA,AclasSDK_ExecTaskW或释放二次开发应用程序中未执行的任务状态}
        [DllImport("AclasSDK_TSX5.dll", EntryPoint = "AclasSDK_StopTask", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public extern static long AclasSDK_StopTask_TSX5(long THandle);
        
        /// <summary>
        /// Binds the same AclasSDK_Finalize entry point as AclasSDK_Finalize_TSX5 but with no
        /// return value. Balance_Trans calls this form once per scale, after that scale's uploads.
        /// </summary>
        [DllImport("AclasSDK_TSX5.dll", EntryPoint = "AclasSDK_Finalize", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public extern static void AclasSDK_Finalize();


       //TSX5专属方法结束
        //初始化默认的配置信息
        public override void IniDefaultStr()
        {
            // The ini path is built from Km_BalanceParm.FileDir, so FileDir must be set before
            // this runs. GetIpByIniFile and SetIpToIniFile both work on DefaultIpFile.
            DefaultIpFile = Km_BalanceParm.FileDir + @"\AclasTSX5.ini";
            AllIpFile = "";
            // DefaultPlu is the same C:\output.txt that Balance_Exp writes and Balance_Trans sends
            // as the product file.
            DefaultPlu = @"C:\output.txt";  //默认的称的商品条码路径
            DefaultMemo = "本款秤支持直接传秤，配置文件 " + DefaultIpFile;
            DefaultNotes = "确保程序目录下存在digicon.exeL，正确设置IP地址即可。";
        }
        /// <summary>
        /// 从文件中获取所有IP信息
        /// </summary>
        /// <returns></returns>
        public override List<IPModle> GetIpByIniFile()
        {
            var inifile = new Km_IniFile(DefaultIpFile);
            StringBuilder strMemo = new StringBuilder();
            List<IPModle> ipList = new List<IPModle>();
            // When no ini exists yet, a starter file with two sample scale sections is written so
            // the read loop below has something to return. An existing file is not touched here.
            if (!File.Exists(DefaultIpFile))
            {
                strMemo.Append("[CONFIG] \r\n version=1 \r\n");
                strMemo.Append("[1] \r\n IP=192.168.252.1");
                strMemo.Append("\r\n PORT=5003");
                strMemo.Append("\r\n clslen=2");
                strMemo.Append("\r\n configs=1");
                strMemo.Append("\r\n");
                strMemo.Append("[2] \r\n IP=192.168.252.2");
                strMemo.Append("\r\n PORT=5003");
                strMemo.Append("\r\n clslen=2");
                strMemo.Append("\r\n configs=1");
                strMemo.Append("\r\n");
                Writefile(DefaultIpFile, strMemo.ToString());
            }
            // The part of BalanceType before the '*' becomes each model's BalanceType.
            // Balance_Trans compares against it to pick this driver's scales.
            string balanceName = BalanceType.Substring(0, BalanceType.IndexOf("*"));
            if (File.Exists(DefaultIpFile))
            {
                // Sections are probed by number from 1 to 200, and a gap does not stop the scan.
                // Sections 1 and 5 are both found even if 2 to 4 are absent.
                int iniNum = 200;
                for (int i = 1; i <= iniNum; i++)
                {
                    string IP = inifile.ReadString(i.ToString(), "IP", "");
                    string choose = inifile.ReadString(i.ToString(), "configs", "0");
                    // ClsLen is static, so after the loop it holds the value from the last section
                    // with an IP. Balance_Exp uses it as the class-code prefix length.
                    string clsLen = inifile.ReadString(i.ToString(), "clslen", "2");
                    string Memoxx = inifile.ReadString(i.ToString(), "memo", "");
                    // Sections without an IP value are skipped, so a blank or missing section adds
                    // nothing to the list.
                    if (IP != "")
                    {
                        ClsLen = clsLen;
                        // BalanceName is the section number itself. IsChoose comes from the
                        // configs key, defaults to "0", and must be "1" for Balance_Trans to use
                        // the scale.
                        IPModle ipModel = new IPModle
                        {
                            IsChoose = choose,
                            IPAddress = IP,
                            Port = inifile.ReadString(i.ToString(), "PORT", ""),
                            BalanceName = i.ToString(),
                            BalanceType = balanceName,
                            Cls_Len = ClsLen,
                        };
                        GetIPMemo(ipModel);
                        // Memo is assigned after GetIPMemo, so the model ends with the ini's memo
                        // key, or an empty string when that key is absent.
                        ipModel.Memo = Memoxx;
                        ipList.Add(ipModel);
                    }
                }
            }
            return ipList;
        }
        /// <summary>
        /// 保存IP配置设定到配置文件
        /// </summary>
        /// <param name="ipLIst"></param>
        public override void SetIpToIniFile(List<IPModle> ipLIst)
        {
            // A null or empty list removes the ini file outright, so the next GetIpByIniFile call
            // recreates the two sample sections.
            if (ipLIst == null || ipLIst.Count == 0)
            {
                File.Delete(DefaultIpFile);
                return;
            }
            // The file is deleted and rebuilt, with sections renumbered 1..n by list position. A
            // list holding former sections 2 and 5 is saved as sections 1 and 2.
            File.Delete(DefaultIpFile);    //先删除文件
            var inifile = new Km_IniFile(DefaultIpFile);
            for (int i = 0; i < ipLIst.Count; i++)
            {

                IPModle ipModel = ipLIst[i];
                inifile.WriteString((i + 1).ToString(), "configs", ipModel.IsChoose);
                inifile.WriteString((i + 1).ToString(), "IP", ipModel.IPAddress);
                inifile.WriteString((i + 1).ToString(), "PORT", ipModel.Port);
                inifile.WriteString((i + 1).ToString(), "clslen", ipModel.Cls_Len);
                inifile.WriteString((i + 1).ToString(), "memo", ipModel.Memo);
                SetIPMemo(ipModel);
            }
        }
        /// <summary>
        /// 商品信息传秤
        /// </summary>
        /// <param name="dt">待传的数据</param>
        /// <returns></returns>
        public override int Balance_Trans(DataTable dt)
        {
            string err = "";//输出错误日志
            //数据检查
            if (!File.Exists(Km_BalanceParm.FileDir + @"\AclasSDKConsole.exe"))
            {
                Messages = Km_BalanceParm.FileDir + @"\AclasSDKConsole.exe不存在系统请检查!";
                ErrCollention(Messages);
                return -1;
            }
            if (!File.Exists(Km_BalanceParm.FileDir + @"\AclasSDK.dll"))
            {
                Messages = Km_BalanceParm.FileDir + @"\AclasSDK.dll不存在系统请检查!";
                ErrCollention(Messages);
                return -1;
            }
            string balanceType = BalanceType.Substring(0, BalanceType.IndexOf("*"));
            for (int i = 0; i < Km_BalanceParm.ListIPAddress.Count; i++)
            {
                // Only scales marked IsChoose "1" whose BalanceType key matches this driver are
                // processed; all others are passed over.
                if (Km_BalanceParm.ListIPAddress[i].IsChoose != "1" ||
                    Km_BalanceParm.ListIPAddress[i].BalanceType != balanceType)
                {
                    continue;
                }
                var StrIpAddress = new StringBuilder(Km_BalanceParm.ListIPAddress[i].IPAddress);
                // Balance_Exp runs before the ping check, so the files are regenerated for this
                // scale even when it is then skipped.
                Int64 IpPort = Km_ConverHelper.ToInt64(Km_BalanceParm.ListIPAddress[i].Port);
                #region 传入数据库中的数据
                //生成文件
                Balance_Exp(dt, Km_BalanceParm.ListIPAddress[i]);
                //单个秤进行操作
                if (!PingIp(StrIpAddress.ToString())
                    && Km_BalanceParm.AutoTrans != "1"
                    && Km_BalanceParm.DWT_Trans != "1"
                    && Km_BalanceParm.GD_Trans != "1")
                {
                    // Reached only when the ping fails and none of AutoTrans, DWT_Trans or
                    // GD_Trans is "1". In those automatic modes an unreachable scale still goes on
                    // to the SDK calls.
                    Messages = "连接称[IP:" + StrIpAddress.ToString() + "]失败,传称操作将跳过此称！";
                    ErrCollention(Messages);
                    continue;
                }
                // The SDK is initialized and finalized once per scale inside this loop. An
                // initialization failure skips just this scale and leaves the others to run.
                if (!AclasSDK_Initialize())
                {
                    Messages = "秤[IP:" + StrIpAddress.ToString() + "]初始化失败！";
                    ErrCollention(Messages);
                    continue;
                }
                // Uploads go in order: group file, hotkey file, product file, then the optional
                // note file. The value held in dataVersion lands in the native DataType parameter,
                // while dataType and procType fill the ProtocolType and ProcType slots. Each file
                // has its own code: 4, 3, 0 and 12.
                StringBuilder strFilename = new StringBuilder(@"c:\Group1.txt");
                uint dataType = 0;
                uint procType = 0;
                uint dataVersion = 4;
                Convert.ToUInt32(IpPort);
                // A nonzero return counts as failure. The message is appended to err and the
                // remaining uploads still run.
                if (AclasSDK_Sync_ExecTaskA_PB_TSX5(StrIpAddress, IpPort, dataType, procType, dataVersion, strFilename) != 0)
                {
                    err += "IP"+ StrIpAddress.ToString()+"下发分组文件失败!\r\n";
                }
                dataVersion = 3;
                strFilename = new StringBuilder(@"C:\HotKey.txt");
                dataType = 0;
                procType = 0;
                if (AclasSDK_Sync_ExecTaskA_PB_TSX5(StrIpAddress, IpPort, dataType, procType, dataVersion, strFilename) != 0)
                {
                    err += "IP" + StrIpAddress.ToString() + "下发热键文件失败!\r\n";
                }
                dataVersion = 0;
                strFilename = new StringBuilder(@"C:\output.txt");
                dataType = 0;
                procType = 0;
                if (AclasSDK_Sync_ExecTaskA_PB_TSX5(StrIpAddress, IpPort, dataType, procType, dataVersion, strFilename) != 0)
                {
                    err += "IP" + StrIpAddress.ToString() + "下发单品文件失败!\r\n";
                }
                // The note file is sent only when balance.ini in FileDir has rls_area set to "1"
                // under app_env. Otherwise Note1.txt is generated but not uploaded.
                Km_IniFile ini = new Km_IniFile();
                if (ini.ReadStringByFile(Km_BalanceParm.FileDir + @"\balance.ini", "app_env", "rls_area", "0") == "1")
                {
                    dataVersion = 12;
                    strFilename = new StringBuilder(@"C:\Note1.txt");
                    dataType = 0;
                    procType = 0;
                    if (AclasSDK_Sync_ExecTaskA_PB_TSX5(StrIpAddress, IpPort, dataType, procType, dataVersion, strFilename) != 0)
                    {
                        err += "IP" + StrIpAddress.ToString() + "下发产地信息失败!\r\n";
                    }
                }

                AclasSDK_Finalize();
                #endregion


            }
            // All per-scale upload failures are shown together in one dialog after the loop. The
            // method still returns 1, so callers see -1 only from the missing-file checks.
            if (!string.IsNullOrWhiteSpace(err))
            {
                MessageBox.Show(err, "提示信息");

            }
            return 1;
        }
        /// <summary>
        /// 生成文件
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public override bool Balance_Exp(DataTable dt, IPModle mode = null)
        {
            // Rows come from GetFilterRows for the given scale, so the files describe only that
            // scale's goods.
            DataRow[] drs = GetFilterRows(dt, mode);
            string cls = "";
            string groupfile = @"C:\HotKey.txt";
            string notefile = @"C:\Note1.txt";
            string group1file = @"C:\Group1.txt";
            Balance_cls bktemp = new Balance_cls();
            // Old copies of the hotkey, note and group files are removed before the new content is
            // written. output.txt is left to the Writefile call at the end.
            if (File.Exists(groupfile))
            {
                File.Delete(groupfile);
            }
            if (File.Exists(notefile))
            {
                File.Delete(notefile);
            }
            if (File.Exists(group1file))
            {
                File.Delete(group1file);
            }
            // An empty selection only shows a notice. Execution continues and the files are still
            // written with just their header lines.
            if (drs.Count() < 1)
            {
                MessageBox.Show("没有可以导出的数据!", "提示信息");
            }
            // Origin notes are produced only when the table has an item_component column; without
            // it Note1.txt holds only its header.
            bool iscomment = false;
            if (dt.Columns.Contains("item_component"))
            {
                iscomment = true;
            }

            StringBuilder data = new StringBuilder();
            StringBuilder note = new StringBuilder();
            StringBuilder group = new StringBuilder();
            StringBuilder group1 = new StringBuilder();
            // Each header line fixes the column order, and the appends in the loop below must keep
            // exactly this sequence of tab-separated fields.
            data.AppendLine("ID\tItemCode\tDepartmentID\tGroupID\tName1\tName2\tName3\tPrice\tUnitID\tBarcodeType1\tBarcodeType2\tLabel1ID\tLabel2ID\tProducedDate\tFreshnessDate\tValidDate\tPackageType\tPackageWeight\tPackagePrice\tPackageRange\tPackageDays\tPackageHours\tDiscountID\tDiscountRate\tTareID\tTareValue\tLimitPrice\tFlag1\tFlag2\tFlag3\tProducedDateRule\tFreshnessDateFrom\tValidDateFrom\tPackageDateFrom");
            group.AppendLine("PLUID\tGroupID\tIsShowTouch1\tPosition1\tIsShowTouch2\tPosition2");
            note.AppendLine("PLUID\tValue");
            group1.AppendLine("ID\tName\tDepartmentID\tShowPosition\t");
            int m = 0;
            foreach (DataRow drr in drs)
            {
                // Only rows with auto_flag "1" are exported.
                if (drr["auto_flag"].ToString() != "1") continue;
                m = m + 1;
                if (iscomment)
                {
                    note.AppendLine($"{Km_ConverHelper.ToInt64(drr["id"].ToString())}\t{drr["item_component"].ToString()}");
                }
                // The group code is the first ClsLen characters of item_clsno. A class number
                // shorter than that falls into the catch-all code "QS". With ClsLen "2", "030105"
                // gives "03" and "7" gives "QS".
                if (drr["item_clsno"].ToString().Length < Convert.ToInt16(ClsLen))
                {
                    cls = "QS";
                }
                else
                {
                    cls = drr["item_clsno"].ToString().Substring(0, Convert.ToInt16(ClsLen));
                }

                string subno = drr["item_subno"].ToString();
                // The ID column is the row's id when it is 1 or more. Otherwise it is item_subno
                // trimmed to its last six characters, so "12345678" becomes "345678".
                if (Km_ConverHelper.ToInt64(drr["id"].ToString()) >= 1)
                {
                    data.Append(drr["id"].ToString() + "\t");
                }
                else if (subno.Length > 6)
                {
                    data.Append(subno.Substring(subno.Length - 6, 6) + "\t");
                }
                else
                {
                    data.Append(subno + "\t");
                }
                // ItemCode is item_subno when SXM is "1", otherwise the id.
                if (Km_BalanceParm.SXM == "1")
                {
                    data.Append(subno + "\t");
                }
                else
                {
                    data.Append(drr["id"].ToString() + "\t");
                }
                // DepartmentID is FreshNo left-padded with spaces to two characters, so "5" is
                // written as " 5".
                data.Append(Km_BalanceParm.FreshNo.PadLeft(2, ' ') + "\t");
                data.Append(cls + "\t");
                // Name1 is followed by two empty columns for Name2 and Name3.
                data.Append(drr["item_name"].ToString() + "\t\t\t");
                string price;
                // The special price is used only when SpecPrice is "1" and spec_price is nonzero;
                // otherwise sale_price is used. The value is rounded to two decimals with at least
                // one integer digit, so 3.456 becomes "3.46" and 0.5 becomes "0.50".
                if (drr["spec_price"] == null || Km_ConverHelper.ToDecimal(drr["spec_price"]) == 0 || Km_BalanceParm.SpecPrice != "1")
                {
                    price = Math.Round(Km_ConverHelper.ToDecimal(drr["sale_price"]), 2).ToString("######0.00");
                }
                else
                {
                    price = Math.Round(Km_ConverHelper.ToDecimal(drr["spec_price"]), 2).ToString("######0.00");
                }
                data.Append(price + "\t");
                // A unit that converts to 0 is written as unit "4".
                if (Km_ConverHelper.ToInt64(drr["unit"].ToString()) == 0)
                {
                    data.Append("4\t");
                }
                else
                {
                    data.Append(drr["unit"].ToString() + "\t");
                }
                // An empty bartype defaults to "40". The constants after it fill BarcodeType2 with
                // 0, Label1ID with 1 and Label2ID with 0.
                data.Append((drr["bartype"].ToString() == "" ? "40" : drr["bartype"].ToString()) + "\t0\t1\t0\t");
                // ProducedDate is today at midnight, since DateTime.Today has no time part;
                // FreshnessDate follows as 0.
                data.Append(DateTime.Today.ToString("yyyy/MM/dd HH:mm:ss") + "\t0\t");
                // ValidDate takes valid_days, followed by PackageType 0, then PackageWeight and
                // PackagePrice as 0.
                data.Append(drr["valid_days"].ToString() + "\t0\t");
                data.Append("0\t0\t");
                // Next come PackageRange (packerror, default 0), then PackageDays, PackageHours,
                // DiscountID, DiscountRate and TareID as zeros, then TareValue (tare, default 0)
                // and LimitPrice 0.
                data.Append((drr["packerror"].ToString() == "" ? "0" : drr["packerror"].ToString()) + "\t");
                data.Append("0\t0\t");
                data.Append("0\t0\t");
                data.Append("0\t");
                data.Append((drr["tare"].ToString() == "" ? "0" : drr["tare"].ToString()) + "\t");
                data.Append("0\t");
                // Flag1 follows BalancePrc. Flag2 and Flag3 are fixed at 20 and 1 either way.
                if (Km_BalanceParm.BalancePrc == "1")
                {
                    data.Append("1\t20\t1\t");
                }
                else
                {
                    data.Append("0\t20\t1\t");
                }
                // ProducedDateRule is 0 and FreshnessDateFrom is 1. ValidDateFrom and
                // PackageDateFrom both get the current date.
                data.Append("0\t1\t");
                data.Append(DateTime.Now.ToString("yyyy/MM/dd") + "\t" + DateTime.Now.ToString("yyyy/MM/dd") + "\t");
                data.AppendLine();
                int clsnum = 0;
                string clsname = "";

                // bktemp remembers only the group of the previous exported row. A new Group1.txt
                // row is written when the current code does not contain that previous code.
                // Consecutive rows of one class only raise cls_num, and a class that returns after
                // a different one is listed again.
                if (bktemp.cls_no != null)
                {
                    //存在就不新增了
                    if (cls.Contains(bktemp.cls_no.ToString()))
                    {
                        // clsnum is this item's running position inside its group and feeds
                        // Position1 in HotKey.txt. The third consecutive item of group "03" gets
                        // 3.
                        clsnum = bktemp.cls_num + 1;
                        bktemp.cls_num = clsnum;

                    }
                    else
                    {
                        // The group name is the unclassified label for "QS". It is item_clsname
                        // when the code text contains that name, and the unknown-name label
                        // otherwise.
                        if (cls == "QS")
                        {
                            clsname = "未分类";
                        }
                        else if (cls.Contains(drr["item_clsname"].ToString()))
                        {
                            clsname = drr["item_clsname"].ToString();
                        }
                        else
                        {
                            clsname = "未知名称".ToString();
                        }
                        clsnum = 1;
                        bktemp.cls_no = cls;
                        bktemp.cls_name = clsname;
                        bktemp.cls_num = clsnum;
                        List<Balance_cls> blc_cls = new List<Balance_cls>();
                        int len = 0;
                        for (int i = 0; i < blc_cls.Count; i++)
                        {
                            if (!string.IsNullOrWhiteSpace(bktemp.cls_no))
                                len++;
                        }
                        group1.AppendLine(cls + "\t" + clsname + "\t0\t" + Convert.ToString(len));
                    }

                }
                else
                {
                    // For the first exported row, the same naming and Group1 row are produced as
                    // in the branch above, and the group count starts at 1.
                    if (cls == "QS")
                    {
                        clsname = "未分类";
                    }
                    else if (cls.Contains(drr["item_clsname"].ToString()))
                    {
                        clsname = drr["item_clsname"].ToString();
                    }
                    else
                    {
                        clsname = "未知名称".ToString();
                    }
                    clsnum = 1;
                    bktemp.cls_no = cls;
                    bktemp.cls_name = clsname;
                    bktemp.cls_num = clsnum;
                    List<Balance_cls> blc_cls = new List<Balance_cls>();
                    int len = 0;
                    for (int i = 0; i < blc_cls.Count; i++)
                    {
                        if (!string.IsNullOrWhiteSpace(bktemp.cls_no))
                            len++;
                    }
                    group1.AppendLine(cls + "\t" + clsname + "\t0\t" + Convert.ToString(len));
                }

                // HotKey.txt gets a row only for items with an item_subno. The row places the item
                // in its group with IsShowTouch1 1 and Position1 equal to clsnum.
                if (drr["item_subno"].ToString() != "")
                {
                    group.AppendLine(drr["item_subno"].ToString() + "\t" + cls + "\t1\t" + clsnum.ToString() + "\t0\t0");
                }
            }
            // All four files are written after the loop, even when no row was exported.
            Writefile(groupfile, group.ToString());
            Writefile(notefile, note.ToString());
            Writefile(@"C:\output.txt", data.ToString());
            Writefile(group1file, group1.ToString());
            Messages = "已经成功导出商品文件到 c:\\output.txt 文件";
            return true;
        }

        public Km_Djtsx5()
        {
        }

        /// <summary>
        /// The text before '*' is the key stored in each IPModle.BalanceType and compared in
        /// Balance_Trans. Being static, it is shared by all instances.
        /// </summary>
        public static string BalanceType = "0206:顶尖TSX5触控秤*Km_Djtsx5";
        /// <summary>
        /// This is the default prefix length when no ini section sets clslen. Balance_Exp converts
        /// it with Convert.ToInt16, so it must hold a number.
        /// </summary>
        public static string ClsLen = "2";
    }
}
