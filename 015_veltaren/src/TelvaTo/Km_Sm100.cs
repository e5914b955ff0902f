/*
 * Sends item records straight to networked scales through a native library. Scale addresses live
 * in two ini files: numbered per-scale sections in AllIpFile, and a CONFIG/IP comma list in
 * DefaultIpFile that SetIpToIniFile regenerates from the chosen entries and Balance_Trans reads.
 * For each address, Balance_Trans connects and turns every row with a digits-only item_subno into
 * a PluFIle struct. It passes each struct to SendLPlu and reports progress and errors through the
 * base class's Messages, ErrCollention and BalanceResult. The structs mirror the native record
 * layout field by field.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Runtime.InteropServices;
using veltaren.Model;
using System.Linq;

namespace veltaren.TelvaTo
{
    public class Km_Sm100 : VeltaRenlass
    {
        /// <summary>
        /// The text before '*' is the type key. It goes into IPModle.BalanceType and names the
        /// section in the shared ini file. Every use cuts it with Substring up to IndexOf("*"), so
        /// the '*' must stay in the string.
        /// </summary>
        public static string BalanceType = "0308:寺岗SM-100直接传秤*Km_Sm100";

        #region DLL库函数
        /// <summary>
        /// 连接电子秤
        /// </summary>
        /// <param name="scaleIP"> 称ＩＰ／称编号　必须与秤设定的一致</param> 
        /// <param name="PortNo">端口号</param>
        /// <returns> 大于0 连接成功　返回的是句柄</returns> 	
        [DllImport("SMScaleAPI.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int ConnectScale(string scaleIP, int PortNo);

        /// <summary>
        /// 关闭连接
        /// </summary>
        /// <param name="s">句柄</param>
        /// <returns></returns>
        [DllImport("SMScaleAPI.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int CloseConnect(int s);

        /// <summary>
        /// 下传PLU
        /// </summary>
        /// <param name="s">句柄</param>
        /// <param name="r">PLU数据结构</param>
        /// <returns>成功的返回值是6</returns>
        [DllImport("SMScaleAPI.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "SendLPlu", CharSet = CharSet.Ansi)]
        public static extern int SendLPlu(int s, ref PluFIle r);

        #endregion
         
        #region Plu数据结构体
        /// <summary>
        /// plu数据结构体
        /// </summary>
        public struct PluFIle
        {
            /// <summary>
            /// C# structs are laid out sequentially by default, so the order of these fields and
            /// each array's SizeConst fix the byte layout that SendLPlu reads; reordering or
            /// resizing any field changes what the library receives.
            /// </summary>
            [MarshalAs(UnmanagedType.I4)]
            public Int32 PLUNo;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 WeightUnit;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 UPriceOverride;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 UPrice;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 LabelFormat1;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 LabelFormat2;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 BarFormat;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 EANFlags;
            [MarshalAs(UnmanagedType.Struct)]
            public SM_EANData EAN_Data;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 MG;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 SBDate;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 UBDate;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 Cost;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 Tare;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 QTY;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 TaxNo;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 Traceability;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 TraceabilityL;
            [MarshalAs(UnmanagedType.Struct)]
            public MutilBarcode MBarcode1;
            [MarshalAs(UnmanagedType.Struct)]
            public SMDiscount Discount;
            /// <summary>
            /// By-value arrays are marshalled inline with exactly SizeConst elements, and an array
            /// of another length makes marshalling throw, which is why Initialize creates each
            /// array at its declared size.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public SM_ASCII_TXT[] Commodity;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)]
            public SM_ASCII_TXT[] Ingredient;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
            public SM_ASCII_TXT[] SPMessage;
            /// <summary>
            /// Balance_Trans calls this right after default(PluFIle) for each row, so every nested
            /// buffer exists at its declared size before fields are filled and the struct goes to
            /// SendLPlu.
            /// </summary>
            public void Initialize()
            {
                EAN_Data = new SM_EANData();
                EAN_Data.Initialize();
                MBarcode1 = new MutilBarcode();
                MBarcode1.Initialize();
                // SMDiscount holds integers only, so it needs no Initialize; Balance_Trans leaves
                // all its fields at zero.
                Discount = new SMDiscount();
                // The array elements are structs, so after the array is created each element's own
                // Initialize must run to give it a 100-byte TxtValue; the same holds for
                // Ingredient and SPMessage below.
                Commodity = new SM_ASCII_TXT[4];
                for (int i = 0; i < Commodity.Length; i++)
                {
                    Commodity[i] = new SM_ASCII_TXT();
                    Commodity[i].Initialize();
                }
                Ingredient = new SM_ASCII_TXT[15];
                for (int i = 0; i < Ingredient.Length; i++)
                {
                    Ingredient[i] = new SM_ASCII_TXT();
                    Ingredient[i].Initialize();
                }
                SPMessage = new SM_ASCII_TXT[30];
                for (int i = 0; i < SPMessage.Length; i++)
                {
                    SPMessage[i] = new SM_ASCII_TXT();
                    SPMessage[i].Initialize();
                }
            }
        }
        /// <summary>
        /// Two integers around a 49-byte data buffer; Balance_Trans only initializes it, so it is
        /// sent with every field zero.
        /// </summary>
        public struct MutilBarcode
        {
            [MarshalAs(UnmanagedType.I4)]
            public Int32 MutilBarFunc;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 49)]
            public byte[] MutilBarData;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 MutilBarType;
            public void Initialize()
            {
                MutilBarData = new byte[49];
            }
        }

        /// <summary>
        /// 打印商品文字信息
        /// </summary>
        public struct SM_ASCII_TXT
        {
            /// <summary>
            /// Balance_Trans sets only Commodity[0], with size 21 and the item name; every other
            /// text line goes out with zero size and a zeroed buffer.
            /// </summary>
            [MarshalAs(UnmanagedType.I4)]
            public Int32 TwsFontSize;
            /// <summary>
            /// Text is written in as bytes by SetBytes; anything beyond 100 bytes is cut off, and
            /// unused bytes stay zero.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
            public byte[] TxtValue;
            public void Initialize()
            {
                TxtValue = new byte[100];
            }
        }

        /// <summary>
        /// 传码结构体
        /// </summary>
        public struct SM_EANData
        {
            //条码最好是十位数字
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public byte[] ItemCode;
            /// <summary>
            /// Balance_Trans sets this to 9 when Km_BalanceParm.Export18 is "1" and to 0 otherwise,
            /// and sets BarRightData to 2.
            /// </summary>
            [MarshalAs(UnmanagedType.I4)]
            public Int32 BarCodeType;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 BarRightData;
            /// <summary>
            /// Gives ItemCode its 10-byte buffer; PluFIle.Initialize calls it.
            /// </summary>
            public void Initialize()
            {
                ItemCode = new byte[10];
            }
        }

        public struct SM_EANData_Test
        {
            //条码最好是十位数字
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public byte[] ItemCode;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 BarCodeType;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 BarRightData;
            public void Initialize()
            {
                ItemCode = new byte[10];
            }
        }

        /// <summary>
        /// 打印折扣条件结构体
        /// </summary>
        public struct SMDiscount
        {
            /// <summary>
            /// Balance_Trans never sets these, so every discount value is sent as zero.
            /// </summary>
            [MarshalAs(UnmanagedType.I4)]
            public Int32 StartDate;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 StartTime;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 EndDate;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 EndTime;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 FirstLIM;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 Within1stLIM;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 SecondLIM;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 Within2ndLIM;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 DisType;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 MarkDown;
        }
        #endregion
        /// <summary>
        /// Sets the paths used by the other methods. DefaultIpFile holds the CONFIG/IP comma list,
        /// and AllIpFile holds the numbered sections. Balance_Trans builds the same sm1000308.ini
        /// path itself rather than reading DefaultIpFile, so a rename must be made in both places.
        /// </summary>
        public override void IniDefaultStr()
        {
            base.DefaultIpFile = Km_BalanceParm.FileDir + "\\sm1000308.ini";
            base.AllIpFile = Km_BalanceParm.FileDir + "\\ScaleAddress0389.ini";
            base.DefaultPlu = Km_BalanceParm.FileDir + "\\plu.txt";
            base.DefaultMemo = "本款秤支持直接传秤，配置文件" + base.DefaultIpFile;
            base.DefaultNotes = "确保程序目录下存在SMScaleAPI.DLL，正确设置IP地址即可。";
        }

        /// <summary>
        /// Reads the list from AllIpFile when that file exists. Otherwise it builds the list from
        /// DefaultIpFile's comma list, first restoring that file from sm100.ini or, failing that,
        /// writing a template.
        /// </summary>
        public override List<IPModle> GetIpByIniFile()
        {
            Km_IniFile km_IniFile = new Km_IniFile();
            List<IPModle> list = new List<IPModle>();
            if (System.IO.File.Exists(base.AllIpFile))
            {
                // IpCount bounds the scan of sections "1" to N, and the first section with an
                // empty IP ends it early. For example, IpCount=3 with section 2 blank returns only
                // section 1.
                int ipCount = Km_ConverHelper.ToInt(km_IniFile.ReadStringByFile(base.AllIpFile, "config", "IpCount", "0"));
                for (int i = 1; i <= ipCount; i++)
                {
                    string ip = km_IniFile.ReadStringByFile(base.AllIpFile, i.ToString(), "IP", "");
                    if (ip == "")
                    {
                        break;
                    }
                    // Choose defaults to "1", so a section without that key counts as selected;
                    // Name defaults to the section number.
                    IPModle iPModle = new IPModle
                    {
                        IsChoose = km_IniFile.ReadStringByFile(base.AllIpFile, i.ToString(), "Choose", "1"),
                        IPAddress = ip,
                        BalanceName = km_IniFile.ReadStringByFile(base.AllIpFile, i.ToString(), "Name", i.ToString()),
                        Port = km_IniFile.ReadStringByFile(base.AllIpFile, i.ToString(), "PORT", ""),
                        BalanceType = Km_Sm100.BalanceType.Substring(0, Km_Sm100.BalanceType.IndexOf("*"))
                    };
                    this.GetIPMemo(iPModle);
                    list.Add(iPModle);
                }
                return list;
            }
            // sm100.ini is the copy Balance_Trans makes of sm1000308.ini on each run, so a deleted
            // DefaultIpFile is restored from the last transmitted list before any template is
            // written.
            string backupIniFile = Km_BalanceParm.FileDir + "\\sm100.ini";
            if (!System.IO.File.Exists(base.DefaultIpFile) && System.IO.File.Exists(backupIniFile))
            {
                System.IO.File.Copy(backupIniFile, base.DefaultIpFile, false);
            }
            if (!System.IO.File.Exists(base.DefaultIpFile))
            {
                // FileMode.Create writes the template from scratch; it is also stored in IpIniStr
                // and then parsed just below like any existing file.
                System.IO.StreamWriter streamWriter = new System.IO.StreamWriter(new System.IO.FileStream(base.DefaultIpFile, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite));
                string template = "[CONFIG]\r\nIP=192.168.252.100,192.168.252.101\r\n\r\n\r\n说明：\r\n如果要支持多秤直传，各IP地址间用逗号隔开!";
                base.IpIniStr = template;
                streamWriter.Write(template);
                streamWriter.Flush();
                streamWriter.Close();
            }
            if (System.IO.File.Exists(base.DefaultIpFile))
            {
                // RemoveEmptyEntries drops blanks between commas, but an entry of only spaces
                // survives the split, trims to "" and stops the loop. Names are list positions
                // starting at "1". Port stays empty because Balance_Trans derives the port from
                // the address.
                string[] ips = km_IniFile.ReadStringByFile(base.DefaultIpFile, "CONFIG", "IP", "").Split(new string[]
                {
                    ","
                }, StringSplitOptions.RemoveEmptyEntries);
                for (int j = 0; j < ips.Length; j++)
                {
                    string ip = ips[j].ToString().Trim();
                    if (ip == "")
                    {
                        break;
                    }
                    IPModle iPModle = new IPModle
                    {
                        IsChoose = "1",
                        IPAddress = ip,
                        BalanceName = (j + 1).ToString(),
                        Port = "",
                        BalanceType = Km_Sm100.BalanceType.Substring(0, Km_Sm100.BalanceType.IndexOf("*"))
                    };
                    this.GetIPMemo(iPModle);
                    list.Add(iPModle);
                }
            }
            return list;
        }

        /// <summary>
        /// Saves the list in two forms. First come numbered sections in AllIpFile, plus SUP, CLS
        /// and memo keys per address in Km_BalanceParm.IniFileName under the type-key section. Then
        /// DefaultIpFile is rewritten so its IP line lists only entries whose IsChoose is "1". A
        /// null or empty list changes nothing, and any exception becomes a "保存失败" message instead
        /// of propagating.
        /// </summary>
        public override void SetIpToIniFile(List<IPModle> ipLIst)
        {
            try
            {
                if (ipLIst != null)
                {
                    if (ipLIst.Count != 0)
                    {
                        Km_IniFile km_IniFile = new Km_IniFile();
                        for (int i = 0; i < ipLIst.Count; i++)
                        {
                            IPModle iPModle = ipLIst[i];
                            // Sections are renumbered from 1 on every save; the IpCount written
                            // after the loop limits GetIpByIniFile to the first N sections, so
                            // higher sections from a longer earlier list are not read.
                            km_IniFile.WriteStringByFile(base.AllIpFile, (i + 1).ToString(), "IP", iPModle.IPAddress);
                            km_IniFile.WriteStringByFile(base.AllIpFile, (i + 1).ToString(), "NAME", iPModle.BalanceName);
                            km_IniFile.WriteStringByFile(base.AllIpFile, (i + 1).ToString(), "PORT", iPModle.Port);
                            km_IniFile.WriteStringByFile(base.AllIpFile, (i + 1).ToString(), "Choose", iPModle.IsChoose);
                            // These keys are named by address, so two entries with the same IP
                            // share one SUP, CLS and memo value, and the last one written wins.
                            km_IniFile.WriteStringByFile(Km_BalanceParm.IniFileName, Km_Sm100.BalanceType.Substring(0, Km_Sm100.BalanceType.IndexOf("*")), iPModle.IPAddress + "SUP", iPModle.SupNo);
                            km_IniFile.WriteStringByFile(Km_BalanceParm.IniFileName, Km_Sm100.BalanceType.Substring(0, Km_Sm100.BalanceType.IndexOf("*")), iPModle.IPAddress + "CLS", iPModle.ClassNo);
                            km_IniFile.WriteStringByFile(Km_BalanceParm.IniFileName, Km_Sm100.BalanceType.Substring(0, Km_Sm100.BalanceType.IndexOf("*")), iPModle.IPAddress + "memo", iPModle.Memo);
                        }
                        km_IniFile.WriteStringByFile(base.AllIpFile, "config", "IpCount", ipLIst.Count.ToString());
                        string chosenIps = "";
                        foreach (IPModle current in ipLIst)
                        {
                            if (current.IsChoose == "1")
                            {
                                chosenIps = chosenIps + current.IPAddress + ",";
                            }
                        }
                        // Removes the trailing comma: chosen entries A and C build "A,C," and are
                        // saved as "A,C". When nothing is chosen, the IP line is left empty.
                        if (chosenIps.Length > 0 && chosenIps.Substring(chosenIps.Length - 1, 1) == ",")
                        {
                            chosenIps = chosenIps.Substring(0, chosenIps.Length - 1);
                        }
                        string iniText = "[CONFIG]\r\nIP=" + chosenIps + "\r\n\r\n\r\n说明：\r\n如果要支持多秤直传，各IP地址间用逗号隔开!";
                        // FileMode.Create truncates the file, so the IP line is replaced rather
                        // than merged. Balance_Trans reads only this file, which is how the Choose
                        // flag limits which scales receive data.
                        System.IO.StreamWriter streamWriter = new System.IO.StreamWriter(new System.IO.FileStream(base.DefaultIpFile, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite));
                        streamWriter.Write(iniText);
                        streamWriter.Flush();
                        streamWriter.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                base.Messages = "保存失败：" + ex.Message;
                base.ErrCollention(base.Messages);
            }
        }

        /// <summary>
        /// Returns -1 only for a null or empty table or a missing SMScaleAPI.DLL; otherwise it
        /// returns 1. This holds even when scales fail to connect or reject an item, since those
        /// outcomes are reported per address through BalanceResult.
        /// </summary>
        public override int Balance_Trans(DataTable dt)
        {
            base.BalanceResult = new RespBalanceResult();
            if (dt == null || dt.Rows.Count == 0)
            {
                base.Messages = "没有数据需要传秤!";
                base.ErrCollention(base.Messages);
                base.BalanceResult.Message = base.Messages;
                base.BalanceResult.Status = -1;
                base.ListBalanceResult(base.BalanceResult);
                return -1;
            }
            string freshNo = "";
            // Checking the file first turns a missing library into a message rather than a
            // DllNotFoundException at the first ConnectScale call.
            if (!System.IO.File.Exists(Km_BalanceParm.FileDir + "\\SMScaleAPI.DLL"))
            {
                base.Messages = "SMScaleAPI.DLL不存在系统请检查!";
                base.ErrCollention(base.Messages);
                base.BalanceResult.Message = base.Messages;
                base.BalanceResult.Status = -1;
                base.ListBalanceResult(base.BalanceResult);
                return -1;
            }
            freshNo = Km_BalanceParm.FreshNo;
            // The same digits-only pattern checks FreshNo here and each item_subno below. A
            // FreshNo containing any other character is replaced by "21", because it is sent as
            // the integer EANFlags.
            Regex regex = new Regex("^[0-9]+$");
            if (!regex.Match(Km_BalanceParm.FreshNo).Success)
            {
                freshNo = "21";
            }
            // Overwriting sm100.ini keeps the backup that GetIpByIniFile restores DefaultIpFile
            // from in step with the latest list.
            System.IO.File.Copy(Km_BalanceParm.FileDir + "\\sm1000308.ini", Km_BalanceParm.FileDir + "\\sm100.ini", true);
            Km_IniFile km_IniFile = new Km_IniFile(Km_BalanceParm.FileDir + "\\sm1000308.ini");
            string[] ips = km_IniFile.ReadString("CONFIG", "IP", "").Split(new char[]
            {
                ','
            });
            for (int i = 0; i < ips.Count<string>(); i++)
            {
                // Port is 2000 plus the number after the last '.' of the address, so an address
                // ending in .105 connects on port 2105.
                int port = 2000 + Km_ConverHelper.ToInt32(ips[i].Substring(ips[i].LastIndexOf('.') + 1));
                // BalanceResult is one object updated for every address. Its Ip, Port and
                // ItemCount are set and listed before connecting, so the listing names the target
                // even when the connection fails.
                base.BalanceResult.Ip = ips[i];
                base.BalanceResult.Port = port.ToString();
                base.BalanceResult.ItemCount = dt.Rows.Count.ToString();
                base.ListBalanceResult(base.BalanceResult);
                int handle = Km_Sm100.ConnectScale(ips[i], port);
                Km_Log.WriteLog(ips[i] + "连接状态:" + handle.ToString(), "", null);
                // A handle above 0 means connected; zero or a negative value reports the address
                // as failed and sends nothing.
                if (handle > 0)
                {
                    bool sendFailed = false;
                    foreach (DataRow dataRow in dt.Rows)
                    {
                        this.NulltoStr(dataRow["item_no"].ToString());
                        string itemSubno = this.NulltoStr(dataRow["item_subno"].ToString());
                        // Rows whose item_subno is not all digits are skipped without a message
                        // and do not count as a failure.
                        if (regex.Match(itemSubno).Success)
                        {
                            // A new default struct per row, sized by Initialize, so no field or
                            // text from the previous item carries over.
                            Km_Sm100.PluFIle pluFile = default(Km_Sm100.PluFIle);
                            pluFile.Initialize();
                            pluFile.PLUNo = Km_ConverHelper.ToInt32(itemSubno);
                            // WeightUnit is 0 when weighing is "1" and 1 for any other value.
                            pluFile.WeightUnit = ((dataRow["weighing"].ToString() == "1") ? 0 : 1);
                            pluFile.UPriceOverride = 0;
                            // The special price is used only when it is non-zero and
                            // Km_BalanceParm.SpecPrice is "1"; otherwise sale_price is used.
                            // Either price is sent in hundredths: 12.346 rounds to 12.35, and
                            // times 100 gives 1235.
                            if (dataRow["spec_price"] != null && Km_ConverHelper.ToDecimal(dataRow["spec_price"]) != 0m && Km_BalanceParm.SpecPrice == "1")
                            {
                                pluFile.UPrice = Km_ConverHelper.ToInt32((Math.Round(Km_ConverHelper.ToDecimal(dataRow["spec_price"]), 2) * 100m).ToString("########"));
                            }
                            else
                            {
                                pluFile.UPrice = Km_ConverHelper.ToInt32((Math.Round(Km_ConverHelper.ToDecimal(dataRow["sale_price"]), 2) * 100m).ToString("########"));
                            }
                            pluFile.LabelFormat1 = 17;
                            // An empty bartype or "12" maps to format 5; any other value is passed
                            // through as a number.
                            pluFile.BarFormat = ((dataRow["bartype"].ToString() == "" || dataRow["bartype"].ToString() == "12") ? 5 : Km_ConverHelper.ToInt32(dataRow["bartype"].ToString()));
                            pluFile.EANFlags = Km_ConverHelper.ToInt32(freshNo);
                            // ItemCode takes the subno right-padded with zeros and cut to 10
                            // characters, so "123" becomes "1230000000" and a longer subno loses
                            // its tail.
                            this.SetBytes(pluFile.EAN_Data.ItemCode, (itemSubno + "0000000000").Substring(0, 10));
                            pluFile.EAN_Data.BarCodeType = ((Km_BalanceParm.Export18 == "1") ? 9 : 0);
                            pluFile.EAN_Data.BarRightData = 2;
                            pluFile.MG = 997;
                            // Only the first commodity line is filled: font size 21, with
                            // item_name or item_subname depending on Km_BalanceParm.FullName.
                            pluFile.Commodity[0].TwsFontSize = 21;
                            this.SetBytes(pluFile.Commodity[0].TxtValue, (Km_BalanceParm.FullName == "1") ? dataRow["item_name"].ToString() : this.NulltoStr(dataRow["item_subname"].ToString()));
                            pluFile.UBDate = Km_ConverHelper.ToInt32(dataRow["valid_days"]);
                            Km_Log.WriteLog(ips[i] + "开始传称", "", null);
                            int sendResult = Km_Sm100.SendLPlu(handle, ref pluFile);
                            Km_Log.WriteLog(ips[i] + "返回值：" + sendResult.ToString(), "", null);
                            // Any return value other than 6 reports the failing item, marks this
                            // address as failed and stops sending its remaining items. The outer
                            // loop still moves on to the next address.
                            if (sendResult != 6)
                            {
                                base.Messages = string.Concat(new string[]
                                {
                                    "[",
                                    ips[i],
                                    "]连接成功，商品[",
                                    itemSubno,
                                    "]下传失败，返回值:",
                                    sendResult.ToString()
                                });
                                base.ErrCollention(base.Messages);
                                base.BalanceResult.Message = base.Messages;
                                base.BalanceResult.Status = -1;
                                base.ListBalanceResult(base.BalanceResult);
                                sendFailed = true;
                                break;
                            }
                        }
                    }
                    if (!sendFailed)
                    {
                        base.Messages = "[" + ips[i] + "]传输成功";
                        base.ErrCollention(base.Messages);
                        base.BalanceResult.Message = base.Messages;
                        base.BalanceResult.Status = 1;
                        base.ListBalanceResult(base.BalanceResult);
                    }
                    // The handle is closed whether or not a send failed, before the next address
                    // is tried.
                    Km_Sm100.CloseConnect(handle);
                }
                else
                {
                    base.Messages = "[" + ips[i] + "]连接失败";
                    base.ErrCollention(base.Messages);
                    base.BalanceResult.Message = base.Messages;
                    base.BalanceResult.Status = -1;
                    base.ListBalanceResult(base.BalanceResult);
                }
            }
            return 1;
        }

        /// <summary>
        /// Encodes with Encoding.Default and copies at most the destination's length, so long text
        /// is cut and the rest of the buffer keeps its zeros. The destination must already exist,
        /// which Initialize ensures.
        /// </summary>
        private void SetBytes(byte[] dstbyt, string srcstr)
        {
            byte[] bytes = Encoding.Default.GetBytes(srcstr);
            Buffer.BlockCopy(bytes, 0, dstbyt, 0, Math.Min(bytes.Length, dstbyt.Length));
        }

        /// <summary>
        /// Turns null into "" and returns any other string unchanged.
        /// </summary>
        public string NulltoStr(string str)
        {
            if (str == null)
            {
                return "";
            }
            return str;
        }
    }
}
