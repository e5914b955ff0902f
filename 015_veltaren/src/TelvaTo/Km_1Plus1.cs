/*
 * Builds tab-separated PLU and note text files from a product DataTable and sends them to
 * networked devices through a native sync library. Balance_Trans walks the configured address list
 * and keeps only entries that are selected and of this device type. For each one it pings the
 * address, regenerates both files with Balance_Exp filtered for that entry, and then runs two
 * SDK_ExecTask calls on the string-address overload, one for PLU data and one for Note1 data. It
 * reports a result for each address. GetIpByIniFile and SetIpToIniFile store the address list in
 * an INI file whose sections are numbered from 1.
 */
namespace veltaren.TelvaTo
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text;

    /// <summary>
    /// Implements the VeltaRenlass overrides for this device type; the file paths, INI handling and
    /// export format below are all specific to it.
    /// </summary>
    public class Km_1Plus1 : VeltaRenlass
    {
        /// <summary>
        /// Action codes passed as ActionType to SDK_ExecTask; Balance_Trans only passes
        /// Sync_Action_DownLoad.
        /// </summary>
        private const int Sync_Action_DownLoad = 0;
        private const int Sync_Action_UpLoad = 1;
        private const int Sync_Action_Delete = 2;
        private const int SDK_ProtocolType_None = 0;
        private const int SDK_ProtocolType_Sttp = 1;
        /// <summary>
        /// Data type codes passed as DataType; Balance_Trans uses PLU (0) with the PLU file and
        /// Note1 (5) with the note file.
        /// </summary>
        private const int Sync_DataType_nil = 0xFFFF;
        private const int Sync_DataType_PLU = 0;
        private const int Sync_DataType_Department = 1;
        private const int Sync_DataType_Unit = 2;
        private const int Sync_DataType_Hotkey = 3;
        private const int Sync_DataType_CustomBarcode = 4;
        private const int Sync_DataType_Note1 = 5;
        private const int Sync_DataType_Note2 = 6;
        private const int Sync_DataType_Note3 = 7;
        private const int Sync_DataType_Note4 = 8;
        private const int Sync_DataType_HeaderInfo = 9;
        private const int Sync_DataType_FooterInfo = 10;
        private const int Sync_DataType_Advertisement = 11;
        private const int Sync_DataType_SystemOptions = 12;
        private const int Sync_DataType_Time = 13;
        private const int Sync_DataType_Font = 0x1000;
        private const int Sync_DataType_Firmware = 0x1001;
        private const int Sync_DataType_ADModule = 0x1002;
        private const int Sync_DataType_PrinterModule = 0x1003;
        private const int Sync_DataType_Label = 0x2000;
        private const int Sync_DataType_LabelBackGround = 0x2001;
        private const int Sync_DataType_LabelFile = 0x2002;
        private const int Sync_DataType_ZipFile = 0x3000;
        /// <summary>
        /// Library status codes; OnProgressEvent switches on the literal values 2, 0x102 and 0x108,
        /// which equal Terminate, CannotOpenInputFile and CannotConnect here.
        /// </summary>
        private const int SDK_Err_Success = 0;
        private const int SDK_Err_Progress = 1;
        private const int SDK_Err_Terminate = 2;
        private const int SDK_Err_ProtocolTypeNotSupport = 0x100;
        private const int SDK_Err_DataTypeNotSupport = 0x101;
        private const int SDK_Err_CannotOpenInputFile = 0x102;
        private const int SDK_Err_ImportDataFailed = 0x103;
        private const int SDK_Err_CommDataFailed = 0x104;
        private const int SDK_Err_ParseDataFailed = 0x105;
        private const int SDK_Err_CannotCreateOutputFile = 0x106;
        private const int SDK_Err_ParamError = 0x107;
        private const int SDK_Err_CannotConnect = 0x108;
        private const int SDK_Err_NotHaveThisCommand = 0x109;
        private const int SDK_Err_DataOutOfRange = 0x10A;
        private const int SDK_Err_WriteError = 0x10B;
        private const int SDK_Err_DiskNotEnough = 0x10C;
        private const int SDK_Err_ReadError = 0x10D;
        private const int SDK_Err_PackageNoError = 0x10E;
        private const int SDK_Err_CommandError = 0x10F;
        private const int SDK_Err_DataError = 0x110;
        private const int SDK_Err_MissPaper = 0x111;
        private const int SDK_Err_MD5CheckError = 0x112;
        private const int SDK_Err_ErrorPackageLenError = 0x113;
        private const int SDK_Err_PackageLenError = 0x114;
        private const int SDK_Err_DataErrNotErrCode = 0x115;
        private const int SDK_Err_HaveNoThisLabelNo = 0x116;
        private const int SDK_Err_NoThisErrorCode = 0x1FF;

        /// <summary>
        /// Has the form "code:name*class"; GetIpByIniFile keeps only the text before '*', and
        /// Balance_Trans compares entries against that same prefix written out literally.
        /// </summary>
        public static string BalanceType = "1801:壹佳一C-L1*Km_1Plus1";

        /// <summary>
        /// Holds the last error code delivered to OnProgressEvent.
        /// </summary>
        private uint DownLoadState;

        [DllImport("SyncSDK.dll", EntryPoint = "SDK_Initialize")]
        public static extern bool SDK_Initialize(Pointer Adjuct = null);

        [DllImport("SyncSDK.dll", EntryPoint = "SDK_Finalize")]
        public static extern void SDK_Finalize();

        [DllImport("SyncSDK.dll", EntryPoint = "SDK_GetDevicesInfo", CharSet = CharSet.Ansi)]
        public static extern bool SDK_GetDevicesInfo(uint Addr, ref TASSDKDeviceInfo DeviceInfo);

        /// <summary>
        /// SDK_ExecTaskA and SDK_ExecTaskW are the ANSI and wide entry points; like SDK_ExecTask,
        /// they return a task handle that SDK_WaitForTask can block on.
        /// </summary>
        [DllImport("SyncSDK.dll", EntryPoint = "SDK_ExecTaskA")]
        public static extern IntPtr SDK_ExecTaskA(uint Addr, uint ProcType, uint DataType, string FileName, TASSDKOnProgressEvent OnProgress, Pointer lpUserData);

        [DllImport("SyncSDK.dll", EntryPoint = "SDK_WaitForTask")]
        public static extern void SDK_WaitForTask(IntPtr TaskHandle);

        [DllImport("SyncSDK.dll", EntryPoint = "SDK_ExecTaskW")]
        public static extern IntPtr SDK_ExecTaskW(uint Addr, uint ProcType, uint DataType, string FileName, TASSDKOnProgressEvent OnProgress, Pointer lpUserData);

        /// <summary>
        /// Two SDK_ExecTask overloads bind the same entry name in two different DLLs; C# picks one
        /// by argument types, so passing a string address and ints selects the SyncSDK_PB.dll
        /// version.
        /// </summary>
        [DllImport("SyncSDK.dll", EntryPoint = "SDK_ExecTask", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr SDK_ExecTask(uint Addr, uint ProcType, uint DataType, string FileName, TASSDKOnProgressEvent OnProgress, Pointer lpUserData);

        /// <summary>
        /// Takes the device address as a dotted string and returns an int status; Balance_Trans
        /// treats only -1 as failure.
        /// </summary>
        [DllImport("SyncSDK_PB.dll", EntryPoint = "SDK_ExecTask", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int SDK_ExecTask(string sAddr, int ActionType, int DataType, string sFileName);

        [DllImport("SyncSDK_PB.dll", EntryPoint = "SDK_GetLastTaskError", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int SDK_GetLastTaskError();

        /// <summary>
        /// All paths are built from Km_BalanceParm.FileDir, so that directory must be set before
        /// this runs; the notes text tells the user that both DLLs must be in the program
        /// directory.
        /// </summary>
        public override void IniDefaultStr()
        {
            DefaultIpFile = Km_BalanceParm.FileDir + "\\1plus1.ini";
            DefaultPlu = Km_BalanceParm.FileDir + "\\plu.txt";
            DefaultMemo = "";
            DefaultNotes = "确保程序目录下存在接口文件SyncSDK_PB.dll和SyncSDK.dll";
        }

        public override List<IPModle> GetIpByIniFile()
        {
            Km_IniFile iniFile = new Km_IniFile();
            List<IPModle> list = new List<IPModle>();
            // The first run writes a default file with two sample sections, both with configs=1,
            // so they load as selected.
            if (!File.Exists(DefaultIpFile))
            {
                StreamWriter writer = new StreamWriter(new FileStream(DefaultIpFile, FileMode.Create, FileAccess.ReadWrite));
                string content = "[CONFIG]\r\nversion=1\r\n\r\n[1]\r\nIP=192.168.252.1\r\nconfigs=1\r\n\r\n[2]\r\nIP=192.168.252.2\r\nconfigs=1\r\n\r\n注意：\r\n多台秤时，增加多个ip即可!";
                writer.Write(content);
                writer.Flush();
                writer.Close();
            }
            if (File.Exists(DefaultIpFile))
            {
                // Sections are read in order from "1" up to "50", and the first section with an
                // empty or missing IP ends the list, so a numbering gap hides every later section.
                for (int index = 1; index <= 50; index++)
                {
                    string ip = iniFile.ReadStringByFile(DefaultIpFile, index.ToString(), "IP", "");
                    if (ip == "")
                    {
                        break;
                    }
                    // For example, "A:B*C" becomes "A:B", which is the form Balance_Trans filters
                    // on.
                    string balanceType = BalanceType.Substring(0, BalanceType.IndexOf("*"));
                    // A missing configs key loads as "0" (not selected) and a missing PORT key
                    // loads as an empty string.
                    IPModle model = new IPModle
                    {
                        IsChoose = iniFile.ReadStringByFile(DefaultIpFile, index.ToString(), "configs", "0"),
                        IPAddress = ip,
                        BalanceName = index.ToString(),
                        BalanceType = balanceType,
                        Port = iniFile.ReadStringByFile(DefaultIpFile, index.ToString(), "PORT", "")
                    };
                    GetIPMemo(model);
                    list.Add(model);
                }
            }
            return list;
        }

        public override void SetIpToIniFile(List<IPModle> ipLIst)
        {
            // A null or empty list leaves the existing file unchanged.
            if (ipLIst == null)
            {
                return;
            }
            if (ipLIst.Count == 0)
            {
                return;
            }
            Km_IniFile iniFile = new Km_IniFile();
            // An existing file is cut back to just the CONFIG header first; otherwise sections
            // beyond the new count would remain and GetIpByIniFile would read them back.
            if (File.Exists(DefaultIpFile))
            {
                StreamWriter writer = new StreamWriter(new FileStream(DefaultIpFile, FileMode.Create, FileAccess.ReadWrite));
                string content = "[CONFIG]\r\nversion=1";
                writer.Write(content);
                writer.Flush();
                writer.Close();
            }
            for (int index = 0; index < ipLIst.Count; index++)
            {
                IPModle model = ipLIst[index];
                // Section names are the list index plus one, which matches the 1-based read loop
                // in GetIpByIniFile.
                iniFile.WriteStringByFile(DefaultIpFile, (index + 1).ToString(), "IP", model.IPAddress);
                iniFile.WriteStringByFile(DefaultIpFile, (index + 1).ToString(), "PORT", model.Port);
                iniFile.WriteStringByFile(DefaultIpFile, (index + 1).ToString(), "configs", model.IsChoose);
                SetIPMemo(model);
            }
        }

        public override int Balance_Trans(DataTable dt)
        {
            // Only SyncSDK.dll is checked; when it is missing the method returns -1 before
            // touching any address.
            if (!File.Exists(Km_BalanceParm.FileDir + "\\SyncSDK.dll"))
            {
                Messages = Km_BalanceParm.FileDir + "\\SyncSDK.dll不存在系统请检查!";
                ErrCollention(Messages);
                return -1;
            }
            // These paths must match the ones Balance_Exp writes, because the SDK reads the files
            // from disk.
            string pluFile = Km_BalanceParm.FileDir + "\\plu.txt";
            string noteFile = "C:\\Note1.txt";
            for (int index = 0; index < Km_BalanceParm.ListIPAddress.Count; index++)
            {
                // Entries that are not selected or whose type prefix differs from this class's are
                // skipped without producing a result.
                if (Km_BalanceParm.ListIPAddress[index].IsChoose != "1" || Km_BalanceParm.ListIPAddress[index].BalanceType != "1801:壹佳一C-L1")
                {
                    continue;
                }
                string ip = Km_BalanceParm.ListIPAddress[index].IPAddress;
                // A fresh result object is reported at once with the item count of the whole
                // table, not the filtered rows, and is then updated with the final status.
                BalanceResult = new veltaren.Model.RespBalanceResult();
                BalanceResult.Ip = ip;
                BalanceResult.ItemCount = dt.Rows.Count.ToString();
                ListBalanceResult(BalanceResult);
                // An address that fails to ping gets status -1 and is skipped, so the remaining
                // addresses still run.
                if (!PingIp(ip))
                {
                    Messages = "[IP:" + ip + "]ping不通,传称操作跳过此称！";
                    ErrCollention(Messages);
                    BalanceResult.Message = Messages;
                    BalanceResult.Status = -1;
                    ListBalanceResult(BalanceResult);
                    Km_Log.WriteLog("[IP:" + ip + "]ping不通,,传称操作跳过此称！", "", null);
                    continue;
                }
                // The files are regenerated for each address because GetFilterRows receives the
                // entry and the two file paths are shared, so the export must immediately precede
                // that address's SDK calls.
                Balance_Exp(dt, Km_BalanceParm.ListIPAddress[index]);
                // Both tasks always run, even if the PLU task fails; either one returning -1 marks
                // the address as failed, and any other value counts as success.
                int pluResult = SDK_ExecTask(ip, Sync_Action_DownLoad, Sync_DataType_PLU, pluFile);
                int noteResult = SDK_ExecTask(ip, Sync_Action_DownLoad, Sync_DataType_Note1, noteFile);
                Km_Log.WriteLog("传称返回值记录 :" + pluResult.ToString() + ";" + noteResult.ToString(), "", null);
                if (pluResult == -1 || noteResult == -1)
                {
                    Messages = "壹佳一[" + ip + "]传秤失败!" + pluResult.ToString() + ";" + noteResult.ToString();
                    ErrCollention(Messages);
                    BalanceResult.Message = Messages;
                    BalanceResult.Status = -1;
                    ListBalanceResult(BalanceResult);
                }
                else
                {
                    Messages = "壹佳一[" + ip + "]传秤成功!";
                    ErrCollention(Messages);
                    BalanceResult.Message = Messages;
                    BalanceResult.Status = 1;
                    ListBalanceResult(BalanceResult);
                }
            }
            // Returns 1 whatever the outcome per address; those outcomes are reported only through
            // BalanceResult and ErrCollention.
            return 1;
        }

        public override bool Balance_Exp(DataTable dt, IPModle mode = null)
        {
            string pluFile = Km_BalanceParm.FileDir + "\\plu.txt";
            string noteFile = "C:\\Note1.txt";
            DataRow[] rows = GetFilterRows(dt, mode);
            StringBuilder pluText = new StringBuilder();
            StringBuilder noteText = new StringBuilder();
            // The values appended for each row below must follow this column order exactly, one
            // tab after each field including the last.
            pluText.AppendLine("LFCode\tItemCode\tDepartment\tName1\tName2\tName3\tLabel1\tLabel2\tBarcodeType1\tBarcodeType2\tUnitPrice\tVipPrice\tWeightUnit\tTareWeight\tProducedDateTime\tPackageDate\tPackageTime\tValidDays\tFreshDays\tValidDateCountF\tProducedDateF\tPackageDateF\tValidDateF\tFreshDateF\tDiscountFlag\tDiscountUnitPrice\tDiscountStartDateTime\tDiscountEndDateTime\t");
            noteText.AppendLine("LFCode\tValue");
            // The item_component column is optional, so it is read only after this check.
            bool hasComponent = false;
            if (dt.Columns.Contains("item_component"))
            {
                hasComponent = true;
            }
            foreach (DataRow row in rows)
            {
                // Only rows whose auto_flag is "1" are exported.
                if (row["auto_flag"].ToString() != "1")
                {
                    continue;
                }
                // Label2 becomes "02" when a note line is written for the row, but it is reset to
                // "0" later unless Print2Label is "1".
                string label2 = "0";
                if (hasComponent && !string.IsNullOrWhiteSpace(row["item_component"].ToString()))
                {
                    noteText.AppendLine(row["id"].ToString() + "\t" + row["item_component"].ToString());
                    label2 = "02";
                }
                // The version is matched as a whole slash-delimited token; for example, "WX"
                // matches "/WX/" but "W" does not. A row can get both a component note and an
                // other1 note under the same id.
                if ("/BALANCETOOLDIR:XLS/WX/YY/BALANCETOOLDIR:HMY/BLD/".Contains("/" + Km_BalanceParm.VsersionSet + "/") && dt.Columns.Contains("other1"))
                {
                    noteText.AppendLine(row["id"].ToString() + "\t" + row["other1"].ToString());
                    label2 = "02";
                }
                // Keeps the last six characters, so "1234567890" becomes "567890".
                string subNo = row["item_subno"].ToString();
                if (subNo.Length > 6)
                {
                    subNo = subNo.Substring(subNo.Length - 6, 6);
                }
                // LFCode is the id when its numeric value is at least 1; an id of "0" pads to
                // "0000", parses to 0, and the trimmed sub number is used instead.
                if (Km_ConverHelper.ToInt64(row["id"].ToString().PadLeft(4, '0')) >= 1L)
                {
                    pluText.Append(row["id"].ToString() + "\t");
                }
                else
                {
                    pluText.Append(subNo + "\t");
                }
                // ItemCode is the untrimmed item_subno when SXM is "1", and the id otherwise.
                if (Km_BalanceParm.SXM == "1")
                {
                    pluText.Append(row["item_subno"].ToString() + "\t");
                }
                else
                {
                    pluText.Append(row["id"].ToString() + "\t");
                }
                // Department is always two characters: "5" becomes " 5" and "123" becomes "12".
                pluText.Append(Km_BalanceParm.Part.PadLeft(2, ' ').Substring(0, 2) + "\t");
                // The name goes into Name1; the two extra tabs leave Name2 and Name3 empty.
                pluText.Append(row["item_name"].ToString() + "\t\t\t");
                string barType = row["bartype"].ToString();
                if (barType == "")
                {
                    barType = "1";
                }
                if (Km_BalanceParm.Print2Label != "1")
                {
                    label2 = "0";
                }
                // Writes Label1=1, then Label2, then BarcodeType1 (an empty bartype becomes "1"),
                // then BarcodeType2=0.
                pluText.Append("1\t" + label2 + "\t" + barType + "\t0\t");
                string price;
                // The special price is used only when it is nonzero and SpecPrice is "1";
                // otherwise sale_price is used. Decimal rounding is to even, so 12.345 becomes
                // "12.34", and the format keeps one integer digit, so 0.5 becomes "0.50".
                if (row["spec_price"] == null || Km_ConverHelper.ToDecimal(row["spec_price"]) == decimal.Zero || Km_BalanceParm.SpecPrice != "1")
                {
                    price = Math.Round(Km_ConverHelper.ToDecimal(row["sale_price"]), 2).ToString("######0.00");
                }
                else
                {
                    price = Math.Round(Km_ConverHelper.ToDecimal(row["spec_price"]), 2).ToString("######0.00");
                }
                pluText.Append(price + "\t");
                // VipPrice is rounded and formatted the same way, and written as "0" when the cell
                // is null.
                if (row["vip_price"] == null)
                {
                    pluText.Append("0\t");
                }
                else
                {
                    pluText.Append(Math.Round(Km_ConverHelper.ToDecimal(row["vip_price"]), 2).ToString("######0.00") + "\t");
                }
                // WeightUnit is a code from 0 to 8 taken from the lowercased unit_no; "KG" maps to
                // 0. An unrecognised unit_no falls back to the unit column, where empty becomes
                // "0" and values above 8 are capped, so "12" becomes "8".
                string unit = row["unit"].ToString();
                if (unit == "")
                {
                    unit = "0";
                }
                switch (row["unit_no"].ToString().ToLower())
                {
                    case "kg":
                        unit = "0";
                        break;
                    case "千克":
                        unit = "0";
                        break;
                    case "公斤":
                        unit = "0";
                        break;
                    case "g":
                        unit = "1";
                        break;
                    case "50g":
                        unit = "2";
                        break;
                    case "100g":
                        unit = "3";
                        break;
                    case "500g":
                        unit = "4";
                        break;
                    case "斤":
                        unit = "4";
                        break;
                    case "600g":
                        unit = "5";
                        break;
                    case "oz":
                        unit = "6";
                        break;
                    case "lb":
                        unit = "7";
                        break;
                    case "pcs":
                        unit = "8";
                        break;
                    default:
                        if (Km_ConverHelper.ToInt(unit) > 8)
                        {
                            unit = "8";
                        }
                        break;
                }
                pluText.Append(unit + "\t");
                // Writes TareWeight as 0, ProducedDateTime as the current time, and PackageDate
                // and PackageTime as 0.
                pluText.Append("0\t");
                pluText.Append(DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "\t0\t0\t");
                // Writes ValidDays from the row, and FreshDays and ValidDateCountF as 0.
                pluText.Append(row["valid_days"].ToString() + "\t0\t0\t");
                // Writes ProducedDateF=1, and PackageDateF, ValidDateF and FreshDateF as 0.
                pluText.Append("1\t0\t0\t0\t");
                // Writes DiscountFlag and DiscountUnitPrice as 0, and both discount start and end
                // as the current time; AppendLine ends the row.
                pluText.AppendLine("0\t0\t" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "\t" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "\t");
            }
            // Both files are written after the loop, so they contain only headers when every row
            // is skipped.
            VeltaRenlass.Writefile(pluFile, pluText.ToString(), null);
            VeltaRenlass.Writefile(noteFile, noteText.ToString(), null);
            return true;
        }

        /// <summary>
        /// Packs a dotted host into a uint with the first part in the high byte, so parts 1, 2, 3
        /// and 4 give 0x01020304. A string without exactly four parts returns 0, and a part above
        /// 255 returns the sum built up so far.
        /// </summary>
        public uint MakeHostToDWord(string sHost)
        {
            uint result = 0u;
            string[] parts = sHost.Split(new char[] { '.' });
            if (parts.Length != 4)
            {
                return result;
            }
            for (int index = 0; index < parts.Length; index++)
            {
                if (Convert.ToUInt32(parts[index]) >= 0u && Convert.ToUInt32(parts[index]) <= 255u)
                {
                    result += Convert.ToUInt32(Convert.ToUInt32(parts[index]) << (3 - index) * 8);
                }
                else
                {
                    return result;
                }
            }
            return result;
        }

        /// <summary>
        /// The signature matches TASSDKOnProgressEvent; codes 0 and 1 are recorded silently, and
        /// every other code sets Messages and reports it through ErrCollention.
        /// </summary>
        public void OnProgressEvent(uint nErrorCode, uint Index, uint Total, IntPtr lpUserData)
        {
            DownLoadState = nErrorCode;
            switch (nErrorCode)
            {
                case 0:
                case 1:
                    break;
                case 2:
                    Messages = "壹佳一传秤失败!Proc Stop!";
                    ErrCollention(Messages);
                    break;
                case 0x102:
                    Messages = "壹佳一传秤失败!无法打开输入文件";
                    ErrCollention(Messages);
                    break;
                case 0x108:
                    Messages = "壹佳一传秤失败!无法连接";
                    ErrCollention(Messages);
                    break;
                default:
                    Messages = "壹佳一传秤失败!Proc Failed!";
                    ErrCollention(Messages);
                    break;
            }
        }

        /// <summary>
        /// The field order and array sizes (16, 7 and 192 bytes) set the native layout that
        /// SDK_GetDevicesInfo fills, so fields must not be reordered or resized.
        /// </summary>
        public struct TASSDKDeviceInfo
        {
            public uint Addr;
            public uint Port;
            public uint ProtocolType;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] DeviceNo;
            public uint Version;
            public byte LanguageID;
            public byte KeyID;
            public ushort PLUStorage;
            public ushort Note1Storage;
            public ushort Note2Storage;
            public ushort Note3Storage;
            public ushort Note4Storage;
            public byte BoardType;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
            public byte[] PrintEnableDate;
            public double PrinterKm;
            public uint PrinterPaperCount;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 192)]
            public byte[] Reserve;
        }

        /// <summary>
        /// Uses StdCall to match the native callback; a delegate handed to the native side must
        /// stay referenced for as long as the task can call it.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void TASSDKOnProgressEvent(uint nErrorCode, uint Index, uint Total, IntPtr lpUserData);
    }
}
