/*
 * Pushes goods data to networked label scales through the functions of a native driver, and keeps
 * the list of scale addresses in an INI file. GetIpByIniFile and SetIpToIniFile read and write
 * numbered sections that hold an IP and a chosen flag, and both rebuild the CONFIG comma list of
 * chosen IPs. Balance_Trans checks that list, then takes each chosen scale of this type in turn:
 * it connects, sends the filtered rows as PLU records in groups of four, then sends the hotkey
 * table and ingredient texts, and disconnects. Each scale's outcome is reported through
 * ErrCollention and ListBalanceResult, and a failure on one scale moves on to the next.
 */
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
    /// 佰伦斯电子秤V2
    /// </summary>
    public class Km_BlsV2 : VeltaRenlass
    {

        /// <summary>
        /// The text before '*' is the type key stored on each IPModle and matched in Balance_Trans;
        /// the text after it is not read in this class.
        /// </summary>
        public static string BalanceType = "2002:佰伦斯条码秤V2*Km_BlsV2";

        /// <summary>
        /// 与电子秤相连接
        /// </summary>
        [DllImport("MBLSDRV.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "PMbsConnectEx")]
        public static extern IntPtr PMbsConnectEx(byte[] IPAddr);

        /// <summary>
        /// 断开与电子秤的连接
        /// </summary>
        [DllImport("MBLSDRV.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "PMbsDisConnectEx")]
        public static extern int PMbsDisConnectEx(IntPtr SocketHandle);

        /// <summary>
        /// 上传商品
        /// </summary>
        [DllImport("MBLSDRV.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "PMbsTransferPLUCluster")]
        public static extern int PMbsTransferPLUCluster(IntPtr SocketHandle, TPlu[] PPC);

        /// <summary>
        /// 上传商品菜单
        /// </summary>
        [DllImport("MBLSDRV.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "PMbsTransferHotkey")]
        public static extern int PMbsTransferHotkey(IntPtr SocketHandle, int[] HotkeyTable);

        /// <summary>
        /// 清除商品
        /// </summary>
        [DllImport("MBLSDRV.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "PMbsClearPLUData")]
        public static extern int PMbsClearPLUData(IntPtr SocketHandle);


        /// <summary>
        /// 成分
        /// </summary>
        [DllImport("MBLSDRV.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "PMbsTransferSMessage")]
        public static extern int PMbsTransferSMessage(IntPtr SocketHandle, int LFCode, TPRMessage[] PSMessage);



        /// <summary>
        /// 读成分
        /// </summary>
        [DllImport("MBLSDRV.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "PMbsTransferRMessage")]
        public static extern int PMbsTransferRMessage(IntPtr SocketHandle, int LFCode, TPRMessage[] PRMessage);

        /// <summary>
        /// 成分结构体
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct TPRMessage
        {
            /// <summary>
            /// Marshalled as an inline block of 60 bytes, so the array should hold exactly 60
            /// bytes; Balance_Trans allocates that size and copies text in, leaving the unused
            /// bytes zero.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 60)]
            public byte[] PRMessage;
        };


        /// <summary>
        /// 商品结构体
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct TPlu
        {
            /// <summary>
            /// Holds the item name in system default encoding, cut to 60 bytes and zero padded.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 60)]
            public byte[] Name;
            /// <summary>
            /// Holds the code chosen by the SXM setting, cut to 10 bytes.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public byte[] Code;
            /// <summary>
            /// Numeric key of the item on the scale, built from item_subno; the hotkey table and
            /// the ingredient upload refer to items by this same number.
            /// </summary>
            public int LFCode;
            public int BarCode;
            /// <summary>
            /// Price in hundredths: a sale_price of 12.345 rounds to even as 12.34, which becomes
            /// 1234.
            /// </summary>
            public int UnitPrice;
            /// <summary>
            /// Set to 0 for weighed items and 1 for all others.
            /// </summary>
            public int WeightUnit;
            public int Deptment;
            public int Tare;
            public int ShlefTime;
            public int PackageType;
            public int PackageWeight;
            public int Overprice;
            public int Tolerance;
            /// <summary>
            /// Pack = 1 places these single bytes next to each other and to the following ints with
            /// no padding between them.
            /// </summary>
            public byte Message1;
            public byte Reserved;
            public byte Reserved1;
            public byte Message2;
            public byte Reserved2;
            public byte MultiLabel;
            public int Rebate;
            public int Account;
        };




        #region 基类方法


        /// <summary>
        /// Sets the scale-list INI path that the other members read, plus the help texts;
        /// Balance_Trans builds the same path by hand, so the two must stay in step.
        /// </summary>
        public override void IniDefaultStr()
        {
            DefaultIpFile = Km_BalanceParm.FileDir + "\\" + "BLSV2.ini";
            AllIpFile = "";
            //佰伦斯条码秤不允许传ITEM_NO 必须是LFCODE
            DefaultPlu = "";
            DefaultMemo = "本型号为佰伦斯传秤V2版本，通过佰伦斯厂商提供的动态库传秤";
            DefaultNotes = "请将厂家提供的SDK文件[MBLSDRV.dll]放于程序目录下！";
        }

        /// <summary>
        /// 如果DefaultIpFile不存在，则将BLS.ini复制为DefaultIpFile
        /// </summary>
        /// <returns></returns>
        public override List<IPModle> GetIpByIniFile()
        {
            List<IPModle> modles = new List<IPModle>();

            // When the V2 list is missing, it is seeded from the older BLS.ini if that file
            // exists, overwriting allowed.
            if (!File.Exists(DefaultIpFile))
            {
                if (File.Exists(Km_BalanceParm.FileDir + "\\" + "BLS.ini"))
                {
                    File.Copy(Km_BalanceParm.FileDir + "\\" + "BLS.ini", DefaultIpFile, true);
                }

            }
            Km_IniFile km_s03_File = new Km_IniFile(DefaultIpFile);
            // The file is still missing only when there was no older file to copy, so two default
            // scale sections and a matching CONFIG list are written.
            if (!File.Exists(DefaultIpFile))
            {
                km_s03_File.WriteString("CONFIG", "IP地址", "192.168.252.123,192.168.252.124");
                km_s03_File.WriteString("CONFIG", "version", "1");
                km_s03_File.WriteString("1", "configs", "1");
                km_s03_File.WriteString("1", "IP", "192.168.252.123");
                km_s03_File.WriteString("2", "configs", "2");
                km_s03_File.WriteString("2", "IP", "192.168.252.124");
            }
            else
            {
                // An older file with a non-empty list but no version is only marked as version 1;
                // its sections are left as they are.
                if (km_s03_File.ReadString("CONFIG", "version", "0") == "0" && km_s03_File.ReadString("CONFIG", "IP地址", "") != "")
                {
                    km_s03_File.WriteString("CONFIG", "version", "1");
                }
            }
            if (File.Exists(DefaultIpFile))
            {
                // Scans sections 1 to 200 and skips any section with no IP, so gaps are allowed:
                // sections 1 and 3 give two models named "1" and "3".
                int ipCount = 200;
                StringBuilder stringBuilder = new StringBuilder();
                for (int i = 1; i <= ipCount; i++)
                {
                    string ip = km_s03_File.ReadString(i.ToString(), "IP", "");
                    string isStock = km_s03_File.ReadString(i.ToString(), "configs", "0");
                    if (ip != "")
                    {
                        IPModle modle = new IPModle { IsChoose = isStock, IPAddress = ip, BalanceName = i.ToString(), BalanceType = BalanceType.Substring(0, BalanceType.IndexOf("*")) };
                        GetIPMemo(modle);
                        modles.Add(modle);
                        // Only entries whose configs is "1" join the comma list.
                        if (isStock == "1")
                        {
                            if (stringBuilder.ToString() == "")
                            {
                                stringBuilder.Append(ip);
                            }
                            else
                            {
                                stringBuilder.Append("," + ip);
                            }
                        }
                    }
                }
                // The CONFIG list is rebuilt from the sections on every read, so it follows them;
                // when nothing is chosen it becomes empty, which Balance_Trans rejects.
                km_s03_File.WriteString("CONFIG", "IP地址", stringBuilder.ToString());
            }
            return modles;
        }

        public override void SetIpToIniFile(List<IPModle> ipLIst)
        {
            // An empty or null list deletes the file, so the next GetIpByIniFile seeds it again
            // from BLS.ini or the defaults.
            if (ipLIst == null || ipLIst.Count == 0)
            {
                File.Delete(DefaultIpFile);
                return;
            }
            // Deleting first stops sections from an earlier, longer list from surviving; entries
            // are renumbered 1..n in list order.
            File.Delete(DefaultIpFile);
            Km_IniFile km_s03_File = new Km_IniFile(DefaultIpFile);
            StringBuilder stringBuilder = new StringBuilder();
            for (int i = 0; i < ipLIst.Count; i++)
            {
                IPModle model = ipLIst[i];
                km_s03_File.WriteString((i + 1).ToString(), "configs", model.IsChoose);
                km_s03_File.WriteString((i + 1).ToString(), "IP", model.IPAddress);
                // PORT is written, but GetIpByIniFile in this class does not read it back.
                km_s03_File.WriteString((i + 1).ToString(), "PORT", model.Port);
                SetIPMemo(model);
                if (model.IsChoose == "1")
                {
                    if (stringBuilder.ToString() == "")
                    {
                        stringBuilder.Append(model.IPAddress);
                    }
                    else
                    {
                        stringBuilder.Append("," + model.IPAddress);
                    }
                }
            }
            km_s03_File.WriteString("CONFIG", "IP地址", stringBuilder.ToString());
        }

        /// <summary>
        /// Returns -1 only for the three up-front checks; after those it returns 1 even when scales
        /// fail, and the result of each scale goes out through ListBalanceResult instead.
        /// </summary>
        public override int Balance_Trans(DataTable dt)
        {
            string ss_file = Km_BalanceParm.FileDir + "\\" + "BLSV2.ini";
            string dll = Km_BalanceParm.FileDir + "\\MBLSDRV.dll";
            BalanceResult = new Model.RespBalanceResult();

            if (!File.Exists(dll))
            {
                Messages = "缺失传秤关键文件 " + dll;
                ErrCollention(Messages);
                BalanceResult.Message = Messages;
                BalanceResult.Status = -1;
                ListBalanceResult(BalanceResult);
                return -1;
            }
            Km_IniFile km_S03_File = new Km_IniFile(ss_file);
            string ipAddress = km_S03_File.ReadString("CONFIG", "IP地址", "0.0.0.0");
            if (ipAddress == "" || ipAddress == "0.0.0.0")
            {
                Messages = "秤IP地址 配置错误!";
                ErrCollention(Messages);
                BalanceResult.Message = Messages;
                BalanceResult.Status = -1;
                ListBalanceResult(BalanceResult);
                return -1;
            }

            // Keeps entries that are chosen and whose type equals the text before '*' in
            // BalanceType.
            List<IPModle> ipModles = Km_BalanceParm.ListIPAddress.Where(p => p.IsChoose == "1" && p.BalanceType == "2002:佰伦斯条码秤V2").ToList(); //获取选中的本类型秤IP
            if (ipModles == null || ipModles.Count == 0)
            {
                Messages = "未选择传秤IP信息!";
                ErrCollention(Messages);
                BalanceResult.Message = Messages;
                BalanceResult.Status = -1;
                ListBalanceResult(BalanceResult);
                return -1;
            }
            for (int i = 0; i < ipModles.Count; i++)
            {
                string ip = ipModles[i].IPAddress;
                // Convert.ToByte throws on a part that is not a number from 0 to 255, and an
                // address with fewer than four parts throws on indexing.
                string[] ipStr = ip.Split('.');
                IntPtr iParentHandle = PMbsConnectEx(new byte[] { Convert.ToByte(ipStr[0]), Convert.ToByte(ipStr[1]), Convert.ToByte(ipStr[2]), Convert.ToByte(ipStr[3])});
                // A handle of zero or below counts as a failed connection; the failure is reported
                // and the loop moves to the next scale.
                if (((int)iParentHandle) <= 0)
                {
                    Messages = "佰伦斯条码秤:IP[" + ip + "]连接失败!";
                    ErrCollention(Messages);
                    PMbsDisConnectEx(iParentHandle);
                    BalanceResult.Message = Messages;
                    BalanceResult.Status = -1;
                    ListBalanceResult(BalanceResult);

                    continue;
                }
                // With no rows for this scale, it disconnects and moves on without reporting a
                // result.
                DataRow[] dr = GetFilterRows(dt, ipModles[i]);
                if (dr.Length == 0)
                {
                    PMbsDisConnectEx(iParentHandle);
                    continue;
                }
                List<TPlu> plu = new List<TPlu>();
                // The hotkey table always has 240 slots; slots with no item stay 0.
                int[] hotKeys = new int[240];
                int index = 0;
                // Goes false after a failed PLU group or ingredient send, and then stops the later
                // steps and the success report for this scale.
                bool pluIsSucc = true;
                foreach (DataRow dataRow in dr)
                {
                    // Rows need auto_flag "1" and both item_no and item_subno non-empty.
                    if (dataRow["auto_flag"].ToString() != "1") continue;
                    if (dataRow["item_no"].ToString() == "" || dataRow["item_subno"].ToString() == "") continue;

                    TPlu plu0;
                    plu0 = new TPlu();
                    plu0.Name = new byte[60];
                    string name = Km_BalanceParm.FullName == "1" ? dataRow["item_name"].ToString() : dataRow["item_subname"].ToString();
                    byte[] objName = System.Text.Encoding.Default.GetBytes(name);
                    Array.Copy(objName, 0, plu0.Name, 0, Math.Min(objName.Length, plu0.Name.Length));

                    string xh = "";
                    if (Km_BalanceParm.SXM == "1")
                    {
                        xh = dataRow["item_subno"].ToString();
                    }
                    else
                    {
                        xh = dataRow["id"].ToString();
                    }

                    plu0.Code = new byte[10];
                    byte[] objCode = System.Text.Encoding.Default.GetBytes(xh);
                    Array.Copy(objCode, 0, plu0.Code, 0, Math.Min(objCode.Length, plu0.Code.Length));

                    // Pads to six characters and keeps the first six: "123" becomes "000123",
                    // giving 123, and "1234567" becomes "123456".
                    plu0.LFCode = Km_ConverHelper.ToInt32(dataRow["item_subno"].ToString().PadLeft(6, '0').Substring(0, 6));
                    // Takes two characters the same way: "5" becomes "05", giving 5.
                    plu0.BarCode = Km_ConverHelper.ToInt32(dataRow["bartype"].ToString().PadLeft(2, '0').Substring(0, 2));
                    // The special price is used only when it is non-zero and the SpecPrice setting
                    // is "1"; otherwise sale_price is used.
                    if (dataRow["spec_price"] == null || Km_ConverHelper.ToDecimal(dataRow["spec_price"]) == 0 || Km_BalanceParm.SpecPrice != "1")
                    {
                        plu0.UnitPrice = Km_ConverHelper.ToInt32(Math.Round(Km_ConverHelper.ToDecimal(dataRow["sale_price"]), 2) * 100);
                    }
                    else
                    {
                        plu0.UnitPrice = Km_ConverHelper.ToInt32(Math.Round(Km_ConverHelper.ToDecimal(dataRow["spec_price"]), 2) * 100);
                    }
                    if (dataRow["weighing"].ToString() == "1")
                    {
                        plu0.WeightUnit = 0; //单位为千克
                    }
                    else
                    {
                        plu0.WeightUnit = 1;
                    }
                    plu0.Deptment = Km_ConverHelper.ToInt(dataRow["partno"]);
                    // Tare, package weight and tolerance are in hundredths as well: 0.5 becomes
                    // 50.
                    plu0.Tare = Km_ConverHelper.ToInt(Math.Round(Km_ConverHelper.ToDouble(dataRow["tare"]), 2) * 100);
                    // Keeps the first three characters after padding: "7" gives 7, while "1234"
                    // gives 123.
                    plu0.ShlefTime = Km_ConverHelper.ToInt(dataRow["valid_days"].ToString().PadLeft(3, '0').Substring(0, 3));
                    // Uses only the first character, and an empty value becomes "0".
                    plu0.PackageType = Km_ConverHelper.ToInt(dataRow["packtype"].ToString().PadLeft(1, '0').Substring(0, 1));
                    plu0.PackageWeight = Km_ConverHelper.ToInt32(Math.Round(Km_ConverHelper.ToDouble(dataRow["packweight"]), 2) * 100);
                    plu0.Overprice = 0;
                    plu0.Tolerance = Km_ConverHelper.ToInt32(Math.Round(Km_ConverHelper.ToDouble(dataRow["packerror"]), 2) * 100);
                    //固定
                    plu0.Message1 = 0;
                    plu0.Reserved = 0;
                    plu0.Reserved1 = 0;
                    plu0.Message2 = 0;
                    plu0.Reserved2 = 0;
                    plu0.MultiLabel = 0;
                    //结束
                    plu0.Rebate = 0;
                    plu0.Account = 0;

                    plu.Add(plu0);
                    // Only the first 240 sent items get a hotkey; index keeps counting past that,
                    // and the count is later checked only for being above zero.
                    if (index < 240)
                    {
                        hotKeys[index] = plu0.LFCode;
                    }
                    index++;

                    //一组四个一组传
                    if (plu.Count >= 4)
                    {
                        // A full group of four goes out at once; a return above zero is a failure,
                        // which disconnects, reports, and leaves the row loop. After a success the
                        // buffer is cleared for the next group.
                        TPlu[] tplu = plu.ToArray();
                        if (PMbsTransferPLUCluster(iParentHandle, tplu) > 0)
                        {
                            Messages = string.Format("IP{0}商品{1}传输PLU信息失败", ip, plu[0].LFCode);
                            ErrCollention(Messages);
                            PMbsDisConnectEx(iParentHandle);
                            pluIsSucc = false;
                            BalanceResult.Message = Messages;
                            BalanceResult.Status = -1;
                            ListBalanceResult(BalanceResult);
                            break;
                        }
                        plu.Clear();
                    }

                }

                if (pluIsSucc == true)
                {
                    if (plu.Count > 0)
                    {
                        // The last 1 to 3 records are placed into a four-slot array starting at
                        // slot 0, and the other slots keep default struct values. With 10 items,
                        // two full groups go out in the loop and this send carries the last 2.
                        TPlu[] tplu = new TPlu[4];
                        int tiplet = 0;
                        foreach (var item in plu)
                        {
                            tplu[tiplet] = item;
                            tiplet++;
                        }
                        if (PMbsTransferPLUCluster(iParentHandle, tplu) > 0)
                        {
                            Messages = string.Format("IP{0}商品{1}传输PLU信息失败", ip, plu[0].LFCode);
                            ErrCollention(Messages);
                            PMbsDisConnectEx(iParentHandle);
                            BalanceResult.Message = Messages;
                            BalanceResult.Status = -1;
                            ListBalanceResult(BalanceResult);
                            // Skips the hotkeys, the ingredients and the success report for this
                            // scale.
                            continue;
                        }
                    }
                    // Hotkeys are sent only when at least one PLU was built and the HotKey setting
                    // is "YES".
                    if (index > 0 && Km_BalanceParm.HotKey == "YES")
                    {
                        if (PMbsTransferHotkey(iParentHandle, hotKeys) > 0)
                        {
                            Messages = string.Format("IP{0}传输热键信息失败", ip);
                            ErrCollention(Messages);
                            PMbsDisConnectEx(iParentHandle);
                            BalanceResult.Message = Messages;
                            BalanceResult.Status = -1;
                            ListBalanceResult(BalanceResult);
                            continue;
                        }
                    }

                    // Ingredients go in a second pass over the same rows, after PLUs and hotkeys;
                    // this pass checks item_no but not item_subno.
                    foreach (DataRow dataRow in dr)
                    {
                        if (dataRow["auto_flag"].ToString() != "1") continue;
                        if (dataRow["item_no"].ToString() == "") continue;
                        if (!dt.Columns.Contains("item_component")) continue;

                        string item_component = dataRow["item_component"].ToString();
                        if (string.IsNullOrWhiteSpace(item_component)) continue;


                        Km_Log.WriteLog(string.Format("商品编码{0}传成分{1}", dataRow["item_no"].ToString(), item_component), "");


                        TPRMessage t_message;
                        t_message = new TPRMessage();
                        // The message array has 20 slots, but only slot 0 is filled; the rest keep
                        // default values.
                        TPRMessage[] tm = new TPRMessage[20];
                        t_message.PRMessage = new byte[60];
                        byte[] objCode = System.Text.Encoding.Default.GetBytes(item_component);
                        // Text longer than 60 bytes in default encoding is cut at 60.
                        Array.Copy(objCode, 0, t_message.PRMessage, 0, objCode.Length > 60 ? 60 : objCode.Length);
                        tm[0] = t_message;
                        // The key is computed exactly as for LFCode, so the text attaches to the
                        // PLU sent earlier.
                        if (PMbsTransferSMessage(iParentHandle, Km_ConverHelper.ToInt32(dataRow["item_subno"].ToString().PadLeft(6, '0').Substring(0, 6)), tm) > 0)//必须放在热键和商品信息之后
                        {
                            Messages = string.Format("IP{0}商品编码{1}传成分{2}", ip, dataRow["item_no"].ToString(), item_component);
                            ErrCollention(Messages);
                            PMbsDisConnectEx(iParentHandle);
                            pluIsSucc = false;
                            BalanceResult.Message = Messages;
                            BalanceResult.Status = -1;
                            ListBalanceResult(BalanceResult);
                            break;
                        }
                    }

                    if (pluIsSucc == true)
                    {
                        // Reached only when every send for this scale succeeded; status 1 marks
                        // success.
                        PMbsDisConnectEx(iParentHandle);
                        Messages = string.Format("IP{0}传秤成功！", ip);
                        ErrCollention(Messages);
                        BalanceResult.Message = Messages;
                        BalanceResult.Status = 1;
                        ListBalanceResult(BalanceResult);

                    }

                }


            }


            // Means the run was attempted, not that any scale succeeded.
            return 1;
        }
        #endregion
    }
}
