/*
 * Turns item rows from a DataTable into tab-separated PLU, hotkey and label text files, and sends
 * the PLU file to each chosen scale of type 0203 through the native AclasSDK library. The scale
 * list lives in DJLS-6X.ini at DefaultIpFile. GetIpByIniFile creates or migrates that file, reads
 * its numbered sections into IPModle objects, rewrites the comma list of chosen IPs and caches the
 * file text in IpIniStr, which SetIpToIniFile writes back. Balance_Trans checks config values and
 * required files, then handles each chosen, reachable scale in turn. For each one it loads the
 * static vipprice from that scale's section, calls Balance_Exp to rebuild the files, and runs one
 * SDK initialize, transfer and finalize cycle, retrying when the SDK returns 265. IniDefaultStr
 * must set DefaultIpFile before either INI method runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;
using System.Collections.Concurrent;
using System.Windows.Forms;
using System.Data;
namespace veltaren.TelvaTo
{
    public class Km_Djls6x : VeltaRenlass
    {
        /// <summary>
        /// The text before "*" ("0203:顶尖LS-6X") is the type key that GetIpByIniFile stores in each
        /// IPModle and uses as the section name for SUP/CLS/memo values in the main INI.
        /// Balance_Trans filters scales by the same literal text, so both must change together.
        /// </summary>
        public static string BalanceType = "0203:顶尖LS-6X*Km_Djls6x";

        /// <summary>
        /// Static state shared by Balance_Trans (writer) and Balance_Exp (reader). Balance_Exp adds
        /// one extra column only when the value is exactly "1". The retry flip in Balance_Trans
        /// treats any value other than "0" as "1".
        /// </summary>
        public static string vipprice = "0";//是否传vip价格
        public struct plu
        {
            public string name;  // 商品名称 LPWORD 16字符+1个\0（8个文字）
            public long lfcode;	 // 码表 联防码 00-15 UINT32 0-15  UINT32=unsigned int
            public string code;	 // 商品条码 LPUINT8 14字符 + 1个\0
            public long barcode;	// 单品码 0-99999     UINT32
            public long unitprice;	// 单价 0-999999.999 分/g UINT32
            public long weightunit;	// 计重单位 NUMBERS: 0-KG; 1-G; 2-LB; 3-OZ; UINT8
            public long deptment;	// 部门 LPWORD 0-99 UINT8
            public double tare;	// 包装重量 float 单位kg 在带皮模式下包装重量 字段用于包装重量/带皮模式/选手缓冲功能：1.固定包装重量，此时包装重量和包装类字段为0 2.带皮模式的时候包装重量就* *和皮重无关** 3.选手缓冲时，当包装类 时间很长 时 包装重量为0
            public long shleftime;	// 保鲜期 LPWORD 0-999D UINT16
            public long packagetype;	//预包装-带皮模式 NUMBERS: IS-1,NO-0 UINT8
            public double packageweight;	// 选手缓冲	float Chuck功能的包装重量
            public long tolerance;	// 止偏范围 NUMBERS: 0-无，1-1E，2-2E，3-3E UINT8
            public string reserved;	// 原点零位 1为包含该设置 UINT8
            public string message1;	// 消息备注1 LPSTR 32字符+1个\0
            public int reserved1;	// 储存温度
            public string message2;	// 消息备注2 LPSTR 32字符+1个\0
            public string reserved2;	// 食材等级
            public string multilabel;	// 食材名称 这个字段不过滤  会出现5001错误 LPSTR 16字符+1个\0
            public string rebate;	// 店内码 暂时不处理
            public long account;	//生产类型 NUMBERS: 0-python码，1-嵌入式码 UINT8

        }
        // 总结构体
        public struct Record
        {
            public plu Data1;
            public plu Data2;
            public plu Data3;
            public plu Data4;
        }

        /// <summary>
        /// 连接秤，发送设置应用的命令	2012-05-10
        /// 函数成功时，返回本次任务的句柄，可用来取消任务或查询任务状态参数：
        /// Addr:	电子秤IP，如：192.168.1.201
        /// Connect函数失败时，返回0错误属性：
        /// 错误码	描述
        /// 0	没有错误发生
        /// 5001	文件转换过程中出现错误
        /// 5002	进行数据交换的过程中出现错误
        /// 5004	秤返回数据出错
        /// 5005	收到秤的失败消息
        /// 5006	创建文件失败
        /// 5007	无效的连接句柄
        /// 5008	连接秤失败
        /// 9002	socket已经被关闭
        /// 9003	通讯超时
        /// 9076	连接被拒绝
        /// 9077	主机不可达
        /// 
        /// Timeout参数：
        /// 连接秤失败是为9007错
        /// </summary>
        [DllImport("pbusdrvls6x.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern long PBusConnectEx(
        string zkfile,
        string cfgfile,
        string IPAddr
        );// IPAddr表示IP地址，点分割   

        //<summary>
        //关闭连接2012-05-21
        //参数IPAddr表示IP地址，IP地址文件格式以点分割
        //</summary>
        [DllImport("pbusdrvls6x.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern long PBusDisConnectEx(
       string IPAddr
    );

        //发送集群PLU信息
        [DllImport("pbusdrvls6x.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern long PBusTransferPLUCluster(Record record);

        /// <summary>
        ///清空匹配表
        ///清空匹配表（XBT会自动恢复到标准的第五套。而LS6则不会恢复到标准的第五套，而是会留下多个秤码表，遇到这种情况，先执行清空匹配表，然后再执行下联ID文件。
        /// </summary>
        [DllImport("pbusdrvls6x.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern long PBusClearPLUData();

        /// <summary>
        /// 初始化SDK	2012-05-21
        /// 函数成功时，返回true。
        /// 函数失败时，返回false。
        /// 函数失败后，使用AclasSDK_GetLastError函数获取失败原因。
        ///警告：整个任务执行过程中只能调用一次。
        /// 建议：在程序启动时调用。
        ///错误属性：
        /// 错误码	描述
        /// 6002	SDK已经被初始化过
        /// </summary>
        [DllImport("AclasSDK.dll", CharSet = CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern bool AclasSDK_Initialize(ref string Adjuct);


        /// <summary>
        /// 反初始化SDK	2012-05-21
        /// 函数成功时，返回true。
        /// 函数失败时，返回false。
        /// 函数失败后，使用AclasSDK_GetLastError函数获取失败原因。
        ///	警告：整个任务执行过程中只能调用一次。建议：在初始化之后调用。
        ///	错误属性：
        ///错误码	描述
        ///	6002	SDK已经被初始化过
        ///	6003	SDK已经被反初始化过
        /// </summary>
        [DllImport("AclasSDK.dll", CharSet = CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern bool AclasSDK_Finalize();

        /// <summary>
        /// 获取传输进度回调函数的原型2012-05-21
        /// 参数：
        ///nErrorCode:	函数执行的状态码，如果是0则表示正确。以下是可能的非0值：
        /// 错误码	描述
        /// 6011	发送的数据失败。
        /// 6021, 		socket错误，一般是因为连接断开
        /// 6025，		连接跳出
        /// 6027,		连接失败
        /// 6030,		发送数据失败
        /// 6033,		接收数据失败
        /// 7012,		找不到ip地址的文件
        /// 8000,		程序异常
        /// 8001,		超时
        ///Index:	当前秤编号。从0开始。
        ///Total:	共多少个秤。
        ///lpUserData:	用户自定义的参数。这个参数是调用初始化函数时传进来的。
        ///备注：调用任务函数时必须设置回调函数，否则会导致程序运行异常。
        /// </summary>
        [DllImport("AclasSDK.dll", CharSet = CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern void TASSDKOnProgressEvent(UInt32 nErrorCode,
            UInt32 Index,
            UInt32 Total,
            ref StringBuilder lpUserData);

        /// <summary>
        /// 连接秤，执行传输任务
        /// Addr:	电子秤IP，如：192.168.1.201
        /// FileName:	要传输的数据文件
        /// 返回0表示成功，其他值为错误码
        /// </summary>
        [DllImport("AclasSDK.dll", CharSet = CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern int AclasSDK_Sync_ExecTaskA_PB(StringBuilder Addr,
            UInt32 Port,
            UInt32 ProtocolType,
            UInt32 ProcType,
            UInt32 DataType,
        StringBuilder FileName);


        /// <summary>
        /// 根据任务句柄取消传输任务	2012-05-21
        /// </summary>
        [DllImport("AclasSDK.dll", CharSet = CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern void AclasSDK_StopTask(long THandle);

        /// <summary>
        /// Balance_Trans does not use DefaultIpFile. It builds the same FileDir + "\DJLS-6X.ini"
        /// path itself.
        /// </summary>
        public override void IniDefaultStr()
        {
            DefaultIpFile = Km_BalanceParm.FileDir + "\\DJLS-6X.ini";
            AllIpFile = "";
            DefaultPlu = "";
            DefaultMemo = "本款秤支持直接传秤，配置文件 " + DefaultIpFile;
            DefaultNotes = "先安装好厂家提供的LINK32或link65程序，确保程序目录下存在PBUSDRV.DLL，设置安装路径和正确的IP地址即可";
            ShowIniFile = true;
        }

        /// <summary>
        /// Returns one IPModle per numbered section 1..200 that has a non-empty IP. As side effects
        /// it may create or migrate the file, rewrites the chosen-IP list key, and refreshes
        /// IpIniStr.
        /// </summary>
        public override List<IPModle> GetIpByIniFile()
        {
          Km_IniFile iniFileNew = new Km_IniFile(Km_BalanceParm.IniFileName);
            List<IPModle> listIPModle = new List<IPModle>();
            // A missing file is seeded with version 1, two sample numbered sections marked chosen,
            // and a matching comma list. The read loop below then returns those two entries.
            if (!File.Exists(DefaultIpFile))
            {
                Km_IniFile IPFile = new Km_IniFile(DefaultIpFile);
                IPFile.WriteString("CONFIG", "link32或link65安装路径", "D:\\Program Files\\DibalCOM\\");
                IPFile.WriteString("CONFIG", "顶尖秤IP地址", "192.168.252.123,192.168.252.124");
                IPFile.WriteString("CONFIG", "version", "1");
                IPFile.WriteString("1", "configs", "1");
                IPFile.WriteString("1", "IP", "192.168.252.123");
                IPFile.WriteString("2", "configs", "1");
                IPFile.WriteString("2", "IP", "192.168.252.124");
            }
            else
            {
                Km_IniFile IPFile = new Km_IniFile(DefaultIpFile);
                // A missing version key reads as "0", so an older file holding only the comma list
                // is converted into numbered sections once, then marked version 1. With an empty
                // list nothing is written and the file stays at version 0.
                if (IPFile.ReadString("CONFIG", "version", "0") == "0")
                {
                    string IPStr = IPFile.ReadString("CONFIG", "顶尖秤IP地址", "");
                    if (IPStr != "")
                    {
                        // The trailing comma makes Split yield one more element than there are
                        // IPs. For "A,B" it gives ["A","B",""], so sections 1 and 2 get the IPs
                        // and section 3 is written with an empty IP, which the read loop below
                        // skips.
                        IPStr += ",";
                        string[] str = IPStr.Split(',');
                        for (int i = 0; i < str.Length; i++)
                        {
                            IPFile.WriteString((i + 1).ToString(), "configs", "1");
                            IPFile.WriteString((i + 1).ToString(), "IP", str[i]);
                        }
                        IPFile.WriteString("CONFIG", "version", "1");
                    }
                }
            }
            if (File.Exists(DefaultIpFile))
            {
                Km_IniFile IPFile = new Km_IniFile(DefaultIpFile);
                // Sections are probed by number from 1 to 200 without stopping at gaps. Entries
                // numbered above 200 are never listed.
                int sectionCount = 200;
                StringBuilder str = new StringBuilder();
                for (int i = 1; i <= sectionCount; i++)
                {
                    string ip = IPFile.ReadString(i.ToString(), "IP", "");
                    string configs = IPFile.ReadString(i.ToString(), "configs", "0");
                    if (ip != "")
                    {
                        IPModle model = new IPModle();
                        model.IsChoose = configs;
                        model.IPAddress = ip;
                        model.BalanceName = i.ToString();
                        model.BalanceType = BalanceType.Substring(0, BalanceType.IndexOf("*"));
                        model.SupNo = iniFileNew.ReadString(BalanceType.Substring(0, BalanceType.IndexOf("*")), ip + "SUP", "");
                        model.ClassNo = iniFileNew.ReadString(BalanceType.Substring(0, BalanceType.IndexOf("*")), ip + "CLS", "");
                        model.Memo = iniFileNew.ReadString(BalanceType.Substring(0, BalanceType.IndexOf("*")), ip + "memo", "");
                        listIPModle.Add(model);
                        // Only sections with configs "1" enter the comma list. A section with a
                        // missing configs key defaults to "0", so it is listed but not chosen.
                        if (configs == "1")
                        {
                            if (str.ToString() == "")
                            {
                                str.Append(ip);
                            }
                            else
                            {
                                str.Append("," + ip);
                            }
                        }
                    }
                }
                // This rewritten list is what Balance_Trans reads as the IP list. If no section is
                // chosen it becomes "", and Balance_Trans then stops with its configuration error.
                IPFile.WriteString("CONFIG", "顶尖秤IP地址", str.ToString());
                // The whole file is cached with the system default encoding so that SetIpToIniFile
                // can restore it byte for byte.
                IpIniStr = File.ReadAllText(DefaultIpFile, Encoding.Default);
            }
            return listIPModle;
        }
        public override void SetIpToIniFile(List<IPModle> ipLIst)
        {
            // A null or empty list deletes the INI file. Any other list is ignored apart from that
            // check: the text written is the one cached by the last GetIpByIniFile call.
            if (ipLIst == null || ipLIst.Count == 0)
            {
                File.Delete(DefaultIpFile);
                return;
            }
            File.WriteAllText(DefaultIpFile, IpIniStr, Encoding.Default);
        }

        /// <summary>
        /// Sends to every scale in Km_BalanceParm.ListIPAddress whose IsChoose is "1" and whose
        /// type matches. Setup problems and exceptions return -1. Otherwise it returns 1 even when
        /// some or all scales failed or were skipped, because per-scale failures are only reported
        /// through ErrCollention and the log.
        /// </summary>
        public override int Balance_Trans(System.Data.DataTable dt)
        {
            Km_IniFile LLILIFILE = new Km_IniFile(Km_BalanceParm.FileDir + "\\DJLS-6X.ini");
            string zkfile = LLILIFILE.ReadString("CONFIG", "link32或link65安装路径", "");
            // The IP-list value only serves as a configuration check here. The addresses actually
            // used come from Km_BalanceParm.ListIPAddress, and the install path value is only used
            // to locate SYSTEM.CFG and LFZK.DAT.
            string cfgfile = LLILIFILE.ReadString("CONFIG", "顶尖秤IP地址", "0.0.0.0");
            bool sdkInit = false;
            try
            {
                // An empty install path passes this check, and Path.Combine then yields bare file
                // names resolved against the current directory.
                if (cfgfile == "" || cfgfile == "0.0.0.0")
                {
                    Messages = "link32或link65安装路径 或 顶尖秤IP地址 配置错误!";
                    ErrCollention(Messages);
                    return -1;
                }
                if (!File.Exists(Km_BalanceParm.FileDir + "\\PBUSDRVLS6X.DLL"))
                {
                    Messages = "动态库文件PBUSDRVLS6X.DLL不在目录 " + Km_BalanceParm.FileDir + "!";
                    ErrCollention(Messages);
                    return -1;
                }
                string fileName = Path.Combine(zkfile, "SYSTEM.CFG");
                string fileName2 = Path.Combine(zkfile, "LFZK.DAT");
                string a = "";
                int nErrorCode;
                int retries = 0;

                // The upper-case name is tried first and the lower-case spelling second. Only a
                // miss on both stops the transfer.
                if (!File.Exists(fileName))
                {
                    if (!File.Exists(Path.Combine(zkfile, "system.cfg")))
                    {
                        Messages = "配置文件SYSTEM.CFG不在目录:" + zkfile + "!";
                        ErrCollention(Messages);
                        return -1;
                    }
                }

                if (!File.Exists(fileName2))
                {
                    fileName2 = Path.Combine(zkfile, "lfzk.dat");
                    if (!File.Exists(fileName2))
                    {
                        Messages = "字符集文件LFZK.DAT不在目录 " + zkfile + "!";
                        ErrCollention(Messages);
                        return -1;
                    }
                }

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


                // Scales whose IsChoose is "1" but whose BalanceType differs from this literal are
                // not sent to by this class.
                List<IPModle> findList = Km_BalanceParm.ListIPAddress.Where(p => p.IsChoose == "1" && p.BalanceType == "0203:顶尖LS-6X").ToList();
                for (int i = 0; i < findList.Count; i++)
                {
                    string cfgfile1 = findList[i].IPAddress;
                    string zkfile1 = Km_BalanceParm.PLUFileName;
                    // An unreachable scale is always logged and skipped. The on-screen message is
                    // raised only when none of the AutoTrans, DWT_Trans and GD_Trans flags is "1".
                    if (!PingIp(cfgfile1))
                    {
                        if (Km_BalanceParm.AutoTrans != "1" && Km_BalanceParm.DWT_Trans != "1" && Km_BalanceParm.GD_Trans != "1")
                        {
                            Messages = "[IP:" + cfgfile1 + "]ping不通,传称操作跳过此称！";
                            ErrCollention(Messages);
                        }
                        Km_Log.WriteLog("[IP:" + cfgfile1 + "]ping不通,,传称操作跳过此称！");
                        continue;
                    }
                    // The retry counter is reset for each scale, so every scale gets its own limit
                    // of attempts.
                    retries = 0;
                    while (true)
                    {
                        // A Port that Convert.ToInt32 cannot parse throws, which lands in the
                        // catch and abandons the remaining scales. A negative number wraps when
                        // cast to uint, e.g. -1 becomes 4294967295.
                        uint port = (uint)Convert.ToInt32(findList[i].Port);
                        // vipprice is a static field that Balance_Exp reads. It must be loaded
                        // from the settings section for this scale (its BalanceName) before the
                        // export on the next line.
                        vipprice = LLILIFILE.ReadString(findList[i].BalanceName, "vipprice", "0");
                        this.Balance_Exp(dt, findList[i]);
                        // Initialize runs on every attempt inside the retry loop, and Finalize
                        // runs before each retry and once per scale after the loop ends.
                        if (!AclasSDK_Initialize(ref a))
                        {
                            Messages = "[0203:顶尖LS-6X]初始化失败!";
                            ErrCollention(Messages);
                            return -1;
                        }
                        sdkInit = true;
                        // Every scale receives the same PLU file path, and Balance_Exp has just
                        // rewritten that file for this scale and the current vipprice. New
                        // StringBuilder objects wrap the address and path on each call.
                        nErrorCode = AclasSDK_Sync_ExecTaskA_PB(new StringBuilder(cfgfile1), port, 0U, 0U, 0U, new StringBuilder(zkfile1));
                        // Only result 265 is retried. Any other code, including 0, ends the loop
                        // at once. On 265 the per-scale "vipprice" key is flipped and the file is
                        // rebuilt, so the next attempt is sent with the other column layout (see
                        // line 496). retries is tested after the flip, so one scale gets at most four
                        // attempts.
                        if (nErrorCode != 265)
                        {
                            break;
                        }
                        // The flipped value is written to the INI rather than to the field. The
                        // next pass of the loop reads it back into vipprice before rebuilding the
                        // file, and the stored value persists for later transfers to this scale.
                        if (vipprice == "0")
                        {
                            LLILIFILE.WriteString(findList[i].BalanceName, "vipprice", "1");
                        }
                        else
                        {
                            LLILIFILE.WriteString(findList[i].BalanceName, "vipprice", "0");
                        }
                        if (retries >= 3)
                        {
                            break;
                        }
                        // Finalize runs before the next Initialize because the loop calls
                        // Initialize again on each attempt.
                        AclasSDK_Finalize();
                        sdkInit = false;
                        retries++;
                    }
                    // Code 265 reaches this point only after all attempts are used. Code 266 is
                    // reported as a network problem, and 0 is only logged.
                    if (nErrorCode != 0)
                    {
                        if (nErrorCode == 265)
                        {
                            Messages = "[IP: " + cfgfile1 + "]发送失败：" + nErrorCode + ";请重新传称！";
                            ErrCollention(Messages);
                        }
                        else if (nErrorCode == 266)
                        {
                            Messages = "[IP: " + cfgfile1 + "]连接不通：" + nErrorCode + ";请检查网络！";
                            ErrCollention(Messages);
                        }
                        else
                        {
                            Messages = "[IP: " + cfgfile1 + "]发送数据结果：" + nErrorCode;
                            ErrCollention(Messages);
                        }
                    }
                    Km_Log.WriteLog("0203 传称IP：" + cfgfile1 + "||结果：" + nErrorCode);
                    // Finalize also runs after a break with sdkInit still true, so every
                    // Initialize that succeeded is paired with one Finalize before the next scale.
                    AclasSDK_Finalize();
                    sdkInit = false;
                }
                return 1;
            }
            catch (Exception ex)
            {
                // sdkInit is true only between a successful Initialize and the matching Finalize.
                // It keeps the catch from finalizing an SDK that is not initialized.
                if (sdkInit)
                {
                    AclasSDK_Finalize();
                }
                Messages = "顶尖LS-6X传称异常:" + ex.Message;
                Km_Log.WriteLog(Messages);
                ErrCollention(Messages);
                return -1;
            }
        }

        /// <summary>
        /// Writes three tab-separated files from the rows GetFilterRows returns, counting only rows
        /// whose auto_flag is "1": hotkeys, per-item label text, and the PLU table that
        /// Balance_Trans transfers. It always returns true. The header lists 34 columns, and the
        /// field order below follows it.
        /// </summary>
        public override bool Balance_Exp(DataTable dt, IPModle mode = null)
        {
            DataRow[] rows = GetFilterRows(dt, mode);
            // The hotkey and label files go to fixed paths in the C: root, and each call
            // overwrites them. Only the PLU file path comes from settings.
            string hotkeyPath = "C:\\HotKey.txt";
            string labelPath = "C:\\Note1.txt";
            bool labelFlag = false;
            // Without an item_component column the label file is still written, but it holds only
            // its header line.
            if (dt.Columns.Contains("item_component"))
            {
                labelFlag = true;
            }
            StringBuilder plu = new StringBuilder();
            StringBuilder label = new StringBuilder();
            StringBuilder hotkey = new StringBuilder();
            plu.AppendLine("ID\tItemCode\tDepartmentID\tGroupID\tName1\tName2\tName3\tPrice\tUnitID\tBarcodeType1\tBarcodeType2\tLabel1ID\tLabel2ID\tProducedDate\tFreshnessDate\tValidDate\tPackageType\tPackageWeight\tPackagePrice\tPackageRange\tPackageDays\tPackageHours\tDiscountID\tDiscountRate\tTareID\tTareValue\tLimitPrice\tFlag1\tFlag2\tFlag3\tProducedDateRule\tFreshnessDateFrom\tValidDateFrom\tPackageDateFrom");
            hotkey.AppendLine("ButtonIndex\tButtonValue");
            label.AppendLine("PLUID\tValue");
            int myIndex = 0;
            foreach (DataRow dr in rows)
            {
                // myIndex counts only included rows, so the 224 limit below applies to the first
                // 224 rows with auto_flag "1".
                if (dr["auto_flag"].ToString() != "1")
                {
                    continue;
                }
                myIndex++;
                // At most 224 hotkey lines are written, keyed by flow_id, and rows with an empty
                // item_subno add none.
                if (myIndex <= 224)
                {
                    if (dr["item_subno"].ToString() != "")
                    {
                        hotkey.AppendLine(Km_ConverHelper.ToInt64(dr["flow_id"].ToString()) + "\t" + dr["item_subno"].ToString());
                    }
                }
                if (labelFlag)
                {
                    label.AppendLine(Km_ConverHelper.ToInt64(dr["flow_id"].ToString()) + "\t" + dr["item_component"].ToString());
                }
                string itemSubNo = dr["item_subno"].ToString();
                // The ID column uses id when it is at least 1. Otherwise it uses the last six
                // characters of item_subno, e.g. "12345678" becomes "345678". A shorter item_subno
                // is used whole.
                if (Km_ConverHelper.ToInt64(dr["id"].ToString()) >= 1)
                {
                    plu.Append(dr["id"].ToString() + "\t");
                }
                else if (itemSubNo.Length > 6)
                {
                    plu.Append(itemSubNo.Substring(itemSubNo.Length - 6, 6) + "\t");
                }
                else
                {
                    plu.Append(itemSubNo + "\t");
                }
                // The ItemCode column comes from item_subno when SXM is "1" and from id otherwise.
                if (Km_BalanceParm.SXM == "1")
                {
                    plu.Append(itemSubNo + "\t");
                }
                else
                {
                    plu.Append(dr["id"].ToString() + "\t");
                }
                // DepartmentID is the same FreshNo for every row, padded to two characters, e.g.
                // "5" becomes " 5". GroupID is then always 0.
                plu.Append(Km_BalanceParm.FreshNo.PadLeft(2, ' ') + "\t");
                plu.Append("0\t");
                // The two extra tabs leave Name2 and Name3 empty.
                plu.Append(dr["item_name"].ToString() + "\t\t\t");
                string myPrice;
                // spec_price replaces sale_price only when the SpecPrice setting is "1" and
                // spec_price is non-zero. Decimal Math.Round uses banker's rounding, so 12.345
                // becomes "12.34", and the format always keeps two decimals, so 5 becomes "5.00".
                if (dr["spec_price"] == null || Km_ConverHelper.ToDecimal(dr["spec_price"]) == 0M || Km_BalanceParm.SpecPrice != "1")
                {
                    myPrice = Math.Round(Km_ConverHelper.ToDecimal(dr["sale_price"]), 2).ToString("######0.00");
                }
                else
                {
                    myPrice = Math.Round(Km_ConverHelper.ToDecimal(dr["spec_price"]), 2).ToString("######0.00");
                }
                plu.Append(myPrice + "\t");
                // A unit that converts to 0 is sent as UnitID 4.
                if (Km_ConverHelper.ToInt64(dr["unit"].ToString()) == 0)
                {
                    plu.Append("4\t");
                }
                else
                {
                    plu.Append(dr["unit"].ToString() + "\t");
                }
                // An empty bartype becomes 40 in BarcodeType1. The fixed values that follow fill
                // BarcodeType2 = 0, Label1ID = 1 and Label2ID = 0.
                plu.Append((dr["bartype"].ToString() == "" ? "40" : dr["bartype"].ToString()) + "\t0\t1\t0\t");
                // ProducedDate is the export time, and FreshnessDate is 0.
                plu.Append(System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "\t0\t");
                // valid_days goes into ValidDate, followed by PackageType 0. The next appends fill
                // PackageWeight and PackagePrice with 0, PackageRange from packerror (empty
                // becomes 0), then zeros for PackageDays, PackageHours, DiscountID, DiscountRate
                // and TareID.
                plu.Append(dr["valid_days"].ToString() + "\t0\t");
                plu.Append("0\t0\t");
                plu.Append((dr["packerror"].ToString() == "" ? "0" : dr["packerror"].ToString()) + "\t");
                plu.Append("0\t0\t");
                plu.Append("0\t0\t0\t");
                // tare fills TareValue, the 26th column.
                plu.Append((dr["tare"].ToString() == "" ? "0" : dr["tare"].ToString()) + "\t");
                // With vipprice "1" this 0 sits under LimitPrice, and the remaining fields line up
                // with the 34 header names. With "0" it is absent, so each following value lands
                // one column earlier, e.g. the BalancePrc flag falls under LimitPrice.
                if (vipprice == "1") 
                {
                    plu.Append("0\t");
                }
                // BalancePrc only switches the first of these three values between 1 and 0. The 20
                // and the 1 that follow are fixed.
                if (Km_BalanceParm.BalancePrc == "1")
                {
                    plu.Append("1\t20\t1\t");
                }
                else
                {
                    plu.Append("0\t20\t1\t");
                }
                plu.Append("0\t0\t");
                // Today's date is written twice, and the trailing tab adds an empty field after
                // it.
                plu.AppendLine(System.DateTime.Now.ToString("yyyy/MM/dd") + "\t" + System.DateTime.Now.ToString("yyyy/MM/dd") + "\t");   
            }
            // The hotkey and label files are written first. The PLU file, written last, is the one
            // Balance_Trans sends right after this returns.
            Writefile(hotkeyPath, hotkey.ToString());
            Writefile(labelPath, label.ToString());
            Writefile(Km_BalanceParm.PLUFileName, plu.ToString());
            return true;
        }
        /// <summary>
        /// Any exception from the conversion is swallowed and yields 0.
        /// </summary>
        public long StrToLong(string str)
        {
            long result = 0;
            try
            {
                result = Km_ConverHelper.ToInt64(str);
            }
            catch { }
            return result;
        }
        /// <summary>
        /// The value goes through the Int64 conversion, so the result carries no fractional part.
        /// Any exception yields 0.
        /// </summary>
        public double StrToDouble(string str)
        {
            double result = 0;
            try
            {
                result = Km_ConverHelper.ToInt64(str);
            }
            catch { }
            return result;
        }
    }
}
