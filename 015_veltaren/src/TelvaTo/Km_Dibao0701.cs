/*
 * Sends item records from a DataTable to a group of networked scales through an external transfer
 * program, and keeps the list of scales in an INI file. GetIpByIniFile and SetIpToIniFile read and
 * rewrite that list, and Balance_Trans uses it to pick the chosen scales. The program is driven
 * only through text files in its install folder: DIBCTRL.TXT holds its settings, TX.TXT carries
 * the data and the link-test reply, and ctrl.txt carries a one-letter command. CtrlDibalcom blocks
 * until the program deletes ctrl.txt, so each step waits for the program to finish the one before.
 * The static NumberLine counts the records built for one transfer and sets SendData's poll
 * interval.
 */
using veltaren.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace veltaren.TelvaTo
{
    /// <summary>
    /// Overrides the base hooks for one scale type and takes the install folder, the scale list and
    /// the name and price switches from the static Km_BalanceParm.
    /// </summary>
    public class Km_Dibao0701 : VeltaRenlass
    {
        /// <summary>
        /// The text before '*' is the type key that GetIpByIniFile stamps on each entry and
        /// Balance_Trans filters on; the text after it matches this class's name.
        /// </summary>
        public static String BalanceType = "0701:迪宝K系列电子秤*Km_Dibao0701";
        /// <summary>
        /// Static, so the count is shared by every instance. Balance_Trans resets it at the start,
        /// and a successful SendData resets it at the end.
        /// </summary>
        public static long NumberLine = 0;

        /// <summary>
        /// Native sleep that takes milliseconds; only SendData's poll loop uses it, and the other
        /// waits use Thread.Sleep.
        /// </summary>
        [DllImport("KERNEL32.dll", EntryPoint = "Sleep", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern void Sleep(int DataType);

        /// <summary>
        /// Native wait window; every call here passes an empty first argument and only a message.
        /// </summary>
        [DllImport("seinweb.dll", EntryPoint = "Open_Wait_window", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern void Open_Wait_window(string path, string as_exe);

        [DllImport("seinweb.dll", EntryPoint = "Close_Wait_window", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern void Close_Wait_window();


        /// <summary>
        /// Points the INI path at the parameter folder; AllIpFile and DefaultPlu are left empty,
        /// and the memo and notes are fixed texts shown to the user.
        /// </summary>
        public override void IniDefaultStr()
        {
            DefaultIpFile = Km_BalanceParm.FileDir + @"\DibalCOM_K.ini";
            AllIpFile = "";
            DefaultPlu = "";

            DefaultMemo = "本款秤支持直接传秤，配置文件 " + DefaultIpFile;
            DefaultNotes = @"先安装好厂家提供的dibalcom程序，确保程序目录下存在plusend.dll，设置安装路径、多秤传输数和正确的IP地址即可";
        }

        /// <summary>
        /// Builds one IPModle for each numbered section from 1 to the CONFIG count. A section with
        /// no IP is skipped, so the list can be shorter than the count, and a count of 0 gives an
        /// empty list.
        /// </summary>
        public override List<IPModle> GetIpByIniFile()
        {
            // 路径检测
            Km_IniFile oIniFile = new Km_IniFile(DefaultIpFile);
            List<IPModle> listString = new List<IPModle>();
            // With no file yet, a CONFIG section and three numbered scale sections with a count of
            // 3 are written first, so a first call returns those three defaults.
            if (!System.IO.File.Exists(DefaultIpFile))
            {
                oIniFile.WriteString("CONFIG", "DibalCom安装路径", Km_BalanceParm.FileDir + @"\DibalCOM\");
                oIniFile.WriteString("CONFIG", "组号", "00");
                oIniFile.WriteString("CONFIG", "多秤传输", "3");

                oIniFile.WriteString("1", "秤号", "00");
                oIniFile.WriteString("1", "迪宝秤IP地址", "192.168.252.158");

                oIniFile.WriteString("2", "秤号", "01");
                oIniFile.WriteString("2", "迪宝秤IP地址", "192.168.252.159");

                oIniFile.WriteString("3", "秤号", "02");
                oIniFile.WriteString("3", "迪宝秤IP地址", "192.168.252.160");
            }

            // Checked again because the reads below only make sense if the writes above created
            // the file.
            if (System.IO.File.Exists(DefaultIpFile))
            {
                // 多秤传输
                int balanceCount = Km_ConverHelper.ToInt(oIniFile.ReadString("CONFIG", "多秤传输", "0"));
                for (int i = 1; i <= balanceCount; i++)
                {
                    string ip = oIniFile.ReadString(i.ToString(), "迪宝秤IP地址", "");
                    // A section without a configs key is treated as chosen ("1"), which is the
                    // value Balance_Trans requires.
                    string conf = oIniFile.ReadString(i.ToString(), "configs", "1");
                    if (ip == "")
                    {
                        continue;
                    }

                    String blaceNo = oIniFile.ReadString(i.ToString(), "秤号", "");
                    // An empty 秤号 falls back to the section index, so section 3 becomes "03". The
                    // type is cut at '*' so it equals the key Balance_Trans compares against.
                    IPModle ipmode = new IPModle
                    {
                        IsChoose = conf,
                        IPAddress = ip,
                        BalanceName = (blaceNo == "") ? i.ToString("00") : blaceNo,
                        BalanceType = BalanceType.Substring(0, BalanceType.IndexOf("*"))
                    };
                    GetIPMemo(ipmode);
                    listString.Add(ipmode);
                }
            }

            return listString;
        }

        /// <summary>
        /// Rewrites the whole file from the list. Null or empty only deletes it, and the next
        /// GetIpByIniFile then writes the three defaults again.
        /// </summary>
        public override void SetIpToIniFile(List<IPModle> ipLIst)
        {
            if (ipLIst == null || ipLIst.Count == 0)
            {
                System.IO.File.Delete(DefaultIpFile);
                return;
            }

            // 先删除旧配置文件
            System.IO.File.Delete(DefaultIpFile);

            Km_IniFile oIniFile = new Km_IniFile(DefaultIpFile);

            oIniFile.WriteString("CONFIG", "DibalCom安装路径", Km_BalanceParm.FileDir + @"\DibalCOM\");
            oIniFile.WriteString("CONFIG", "组号", "00");
            // The count covers every entry, chosen or not, because each entry gets a section and
            // the reader walks sections 1..count.
            oIniFile.WriteString("CONFIG", "多秤传输", ipLIst.Count.ToString());

            for (int i = 0; i < ipLIst.Count; i++)
            {
                IPModle model = ipLIst[i];
                // Scale numbers come from list position (01, 02, ...), not from BalanceName, so
                // any number edited into the INI by hand is replaced on the next save.
                oIniFile.WriteString((i + 1).ToString(), "秤号", (i + 1).ToString("00"));
                oIniFile.WriteString((i + 1).ToString(), "迪宝秤IP地址", model.IPAddress);
                oIniFile.WriteString((i + 1).ToString(), "configs", model.IsChoose);

                SetIPMemo(model);
            }
        }

        /// <summary>
        /// Each selected scale gets its control file (which also names the scales linked before
        /// it), a link test and a cleared tx.txt, and its records are added to one shared buffer.
        /// After the loop the buffer is written once and sent in a single SendData call.
        /// </summary>
        public override int Balance_Trans(DataTable dt)
        {
            // The same file as DefaultIpFile, built from the parameter folder again instead of
            // from that field.
            Km_IniFile oIniFile = new Km_IniFile(Km_BalanceParm.FileDir + @"\DibalCOM_K.ini");

            String path = oIniFile.ReadString("CONFIG", "DibalCom安装路径", Km_BalanceParm.FileDir + @"\DibalCOM\");
            // Every file name below is joined to path with plain concatenation, so the trailing
            // backslash must be there.
            if (!path.EndsWith(@"\"))
            {
                path += @"\";
            }
            string group = oIniFile.ReadString("CONFIG", "组号", "00");

            // The program and both exchange files must already exist; nothing is created here, and
            // any missing one ends the transfer with -1 before a scale is touched.
            if (!System.IO.File.Exists(path + "dibalcom.exe"))
            {
                Messages = "0701:迪宝K系列电子秤dibalcom路径不正确,dibalcom.exe不存在!!";
                ErrCollention(Messages);
                return -1;
            }
            if (!System.IO.File.Exists(path + "tx.txt"))
            {
                Messages = "0701:迪宝K系列电子秤dibalcom路径不正确,tx.txt不存在!!";
                ErrCollention(Messages);
                return -1;
            }
            if (!System.IO.File.Exists(path + "rx.txt"))
            {
                Messages = "0701:迪宝K系列电子秤dibalcom路径不正确,rx.txt不存在!!";
                ErrCollention(Messages);
                return -1;
            }

            StringBuilder spludata = new StringBuilder();
            string linked = ""; // "-d" lines of the scales that passed the link test, whose records go into spludata
            // Reset so SendData's timeout reflects only the records built in this call.
            NumberLine = 0;

            for (int i = 0; i < Km_BalanceParm.ListIPAddress.Count; i++)
            {
                // Only entries that are chosen and carry this scale type's key take part; all
                // others are skipped without a message.
                if (Km_BalanceParm.ListIPAddress[i].IsChoose != "1" || Km_BalanceParm.ListIPAddress[i].BalanceType != "0701:迪宝K系列电子秤")
                {
                    continue;
                }

                // The program is started again for each chosen scale, before its settings file is
                // rewritten.
                RunExeByProcess(path + "dibalcom.exe", "min", "", false, false);
                DataRow[] dr;
                dr = GetFilterRows(dt, Km_BalanceParm.ListIPAddress[i]);
                // This key is read as 秤号 from section i + 1, matching the sections starting at 1
                // that SetIpToIniFile writes.
                string blanceNo = oIniFile.ReadString((i + 1).ToString(), "秤号", "00");

                SetCtrl(path + @"DIBCTRL.TXT", "", blanceNo, Km_BalanceParm.ListIPAddress[i].IPAddress.ToString(), linked);
                // When a scale fails the link test, the loop continues without calling
                // Close_Wait_window. Only the empty-data path, the send-failure path and SendData
                // close it.
                Open_Wait_window("", "正在写入数据.......");

                // "0" means the reply had '*' in its third character. Any other result logs the IP
                // and moves on, and that scale's records are never built.
                if (TestCommunication(path, blanceNo) != "0")
                {
                    Messages = "0701:迪宝K系列电子秤" + Km_BalanceParm.ListIPAddress[i].IPAddress.ToString() + "连接不成功！";
                    ErrCollention(Messages);
                    continue;
                }
                // Added only after a passed test, so the settings file written for the next scale
                // also lists this one.
                linked += @"-d " + blanceNo + "#" + Km_BalanceParm.ListIPAddress[i].IPAddress.ToString() + ":3000" + "\r\n";

                CtrlDibalcom(path, "S");
                // Empties tx.txt after the link test, so its reply is not left in the file that
                // receives the records.
                VeltaRenlass.Writefile(path + @"tx.txt", "", null);

                foreach (DataRow row in dr)
                {
                    // Rows without auto_flag "1" are skipped and do not count toward NumberLine.
                    if (row["auto_flag"].ToString() == "1")
                    {
                        NumberLine++;
                        String tmp_plu;
                        String tmp_pric;
                        string pluname;
                        String tmp_flowid;

                        string goodsnpt = row["item_subno"].ToString();
                        // The item code is always six characters: "1234567" keeps its first five
                        // and becomes "012345", and "42" becomes "000042".
                        if (goodsnpt.Length > 5)
                        {
                            goodsnpt = goodsnpt.Substring(0, 5).PadLeft(6, '0');
                        }
                        else
                        {
                            goodsnpt = goodsnpt.PadLeft(6, '0');
                        }
                        // Gives three characters: 7 becomes "007", and 1234 formats as "1234" and
                        // is cut to "123".
                        tmp_flowid = Km_ConverHelper.ToInt64(row["flow_id"].ToString()).ToString("000").Substring(0, 3);

                        if (Km_BalanceParm.FullName == "1")
                        {
                            pluname = row["item_name"].ToString();
                        }
                        else
                        {
                            pluname = row["item_subname"].ToString();
                        }


                        // The special price is used only when the SpecPrice switch is "1" and the
                        // row's spec_price is not zero; otherwise sale_price is sent.
                        if (row["spec_price"] == null || Km_ConverHelper.ToDecimal(row["spec_price"]) == 0 || Km_BalanceParm.SpecPrice != "1")
                        {
                            // Price in cents: 12.5 becomes "1250", sent as "001250". The check
                            // that follows compares that cent value with 999999 (9999.99 in yuan)
                            // and sends zero for anything above it.
                            tmp_pric = (Math.Round(Km_ConverHelper.ToDecimal(row["sale_price"]), 2) * 100).ToString("#######0");
                        }
                        else
                        {
                            // Math.Round on a decimal rounds halves to even, so 12.345 becomes
                            // 12.34 and is sent as "001234".
                            tmp_pric = (Math.Round(Km_ConverHelper.ToDecimal(row["spec_price"]), 2) * 100).ToString("#######0");
                        }
                        if (Convert.ToDouble(tmp_pric) > 999999)
                        {
                            tmp_pric = "0";
                        }

                        tmp_plu = "1";

                        int freshdays = 1;
                        double tmpTare = Km_ConverHelper.ToDouble(row["tare"]);
                        int tmp_alm = 1;
                        int cereal = 0;
                        String other1 = row["other1"].ToString();
                        String other2 = row["other2"].ToString();
                        String other3 = row["other3"].ToString();

                        // After ChinaString the name is cut to 18 characters or padded on the left
                        // with spaces, so short names end up right-aligned in a fixed 18-character
                        // field.
                        pluname = ChinaString(pluname);
                        if (pluname.Length > 18)
                        {
                            pluname = pluname.Substring(0, 18);
                        }
                        else
                        {
                            pluname = pluname.PadLeft(18, ' ');
                        }
                        // Each T2 line begins with the scale number and group, so the one buffer
                        // can hold records for several scales and each line still names its
                        // target.
                        spludata.Append(blanceNo);
                        spludata.Append("T2" + group + "M");

                        //"TRE1TXRXXXXXXA.NNNNN"
                        spludata.Append(goodsnpt);
                        spludata.Append(tmp_flowid);

                        spludata.Append(pluname);
                        spludata.Append("000000");      //固定
                        spludata.Append("000000000000000000000000"); // 图片
                        spludata.Append(tmp_pric.PadLeft(6, '0'));    //Price
                        spludata.Append("000000");      // 折扣
                        spludata.Append("000000");      // 溯源ID

                        // Weighing "1" sends "0" and any other value sends "1".
                        spludata.Append(row["weighing"].ToString() == "1" ? "0" : "1"); // 分体标志
                        // Days are always six digits: 30 becomes "000030".
                        spludata.Append(Km_ConverHelper.ToInt64(row["valid_days"]).ToString("000000"));     // 保存天数
                        spludata.Append(freshdays.ToString("000000"));   // 日期格式
                        // The tare is multiplied by 1000 and written as five digits: 0.05 becomes
                        // "00050".
                        spludata.Append((tmpTare * 1000).ToString("00000"));    // 皮重
                        spludata.Append(tmp_alm.ToString("00"));  //手动清除
                        spludata.Append("00");      // 计重标志
                        spludata.Append("0000");
                        spludata.Append(cereal.ToString("0000"));
                        spludata.Append("00"); // 自动清除
                        spludata.Append("0"); // 条码
                        spludata.Append("0"); // 户名
                        spludata.Append("0"); // 备注
                        spludata.Append("00"); // 农药编号
                        spludata.Append("000000");
                        spludata.Append("00000");

                        spludata.Append("\r\n");

                        // Each extra text longer than two characters adds a T3 line keyed by the
                        // same item code, with 1, 2 or 3 naming the slot. Texts of two characters
                        // or fewer are dropped.
                        if (other1.Length > 2)
                        {
                            other1 = ChinaString(other1);
                            if (other1.Length > 18)
                            {
                                other1 = other1.Substring(0, 18);
                            }
                            else
                            {
                                other1 = other1.PadLeft(18, ' ');
                            }

                            spludata.Append(blanceNo);
                            spludata.Append("T3" + group); //3是追称;
                            //"TRE1TXRXXXXXXA.NNNNN"
                            spludata.Append(goodsnpt);
                            spludata.Append("1");
                            spludata.Append(other1);

                            spludata.Append("\r\n");
                        }
                        if (other2.Length > 2)
                        {
                            other2 = ChinaString(other2);
                            if (other2.Length > 18)
                            {
                                other2 = other2.Substring(0, 18);
                            }
                            else
                            {
                                other2 = other2.PadLeft(18, ' ');
                            }

                            spludata.Append(blanceNo);
                            spludata.Append("T3" + group); //3是追称;
                            //"TRE1TXRXXXXXXA.NNNNN"
                            spludata.Append(goodsnpt);
                            spludata.Append("2");
                            spludata.Append(other2);

                            spludata.Append("\r\n");
                        }
                        if (other3.Length > 2)
                        {
                            other3 = ChinaString(other3);
                            if (other3.Length > 18)
                            {
                                other3 = other3.Substring(0, 18);
                            }
                            else
                            {
                                other3 = other3.PadLeft(18, ' ');
                            }

                            spludata.Append(blanceNo);
                            spludata.Append("T3" + group); //3是追称;
                            //"TRE1TXRXXXXXXA.NNNNN"
                            spludata.Append(goodsnpt);
                            spludata.Append("3");
                            spludata.Append(other3);

                            spludata.Append("\r\n");
                        }
                    }
                }
            }

            // This is also reached when every chosen scale failed its link test or had no flagged
            // rows.
            if (spludata.ToString().Trim() == "")
            {
                Close_Wait_window();
                Messages = "Pludata为空，请检查!!";
                ErrCollention(Messages);
                return -1;
            }

            // The whole buffer is written in one go, and the "s" command is given only after the
            // file is complete; SendData then gives "R" and polls the reply.
            VeltaRenlass.Writefile(path + @"tx.txt", spludata.ToString(), null);
            CtrlDibalcom(path, "s");

            if (SendData(path) != 0)
            {
                Close_Wait_window();
                Messages = "0701:迪宝K系列电子秤发送资料失败!";
                ErrCollention(Messages);
                return -1;
            }

            // "S" is given again only after a successful send; the failure path above returns
            // without it.
            CtrlDibalcom(path, "S");
            return 1;
        }


        /// <summary>
        /// Writes the dibalcom settings file. The last line addresses the target scale as
        /// "number#ip:3000", after the lines of the scales linked before it. The port argument is
        /// always passed empty here, which leaves "-p " with no value.
        /// </summary>
        public void SetCtrl(string filename, string port, string DBscalecode, string ip, string linked = "")
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(@"-t TX.TXT" + "\r\n");
            sb.Append(@"-r RX.TXT" + "\r\n");
            sb.Append(@"-b 8" + "\r\n");
            sb.Append(@"-v 19200" + "\r\n");
            sb.Append(@"-p " + port + "\r\n");
            sb.Append(@"-P " + "\r\n");
            sb.Append(@"-a 0" + "\r\n");
            sb.Append(@"-T 04,50" + "\r\n");
            sb.Append(@"-I 1" + "\r\n");
            sb.Append(@"-w 0" + "\r\n");
            sb.Append(@"-f 0" + "\r\n");
            sb.Append(@"-C 0" + "\r\n");
            sb.Append(@"-D 25000" + "\r\n");
            sb.Append(@"-R 25001" + "\r\n");
            sb.Append(@"-e 0" + "\r\n");
            sb.Append(@"-m 2" + "\r\n");
            sb.Append(@"-L 1" + "\r\n");
            sb.Append(@"-S 1" + "\r\n");
            sb.Append(@"-i c:\user\scaleuser\dibalcom\InfoService\" + "\r\n");
            sb.Append(@"-A 1" + "\r\n");
            sb.Append(@"-j 3000,30001" + "\r\n");
            sb.Append(@"-k 3000,30001" + "\r\n");
            sb.Append(@"-B COM1" + "\r\n");
            sb.Append(@"-U 2" + "\r\n");
            // Each linked entry already ends in "\r\n", so the earlier scales come first, one per
            // line, and the target scale is always last.
            sb.Append(linked);
            sb.Append(@"-d " + DBscalecode + "#" + ip + ":3000" + "\r\n");
            VeltaRenlass.Writefile(filename, sb.ToString(), null);
        }

        /// <summary>
        /// 检测通讯
        /// </summary>
        /// <param name="path"></param>
        /// <param name="fs_blanceid"></param>
        /// <returns></returns>
        public string TestCommunication(string path, string fs_blanceid)
        {
            // Shares TX.TXT with the data transfer: the test line is written there, and the reply
            // is read back from the same file.
            string tmppath = path + @"TX.TXT";
            string ls_bal_next_no = "0";

            StringBuilder sb = new StringBuilder();
            // For scale "01" the line is "01L200" followed by 124 zeros, 130 characters in all.
            sb.Append(fs_blanceid + "L200" + "".PadLeft(124, '0'));
            VeltaRenlass.Writefile(tmppath, sb.ToString(), null);

            // The "s" command sends the line and "R" asks for the reply; the 20 ms pause keeps the
            // two commands apart.
            CtrlDibalcom(path, "s");
            System.Threading.Thread.Sleep(20);
            CtrlDibalcom(path, "R");
            string ls_str = "";
            // At most three reads, one second apart, so a scale that never answers costs about
            // three seconds.
            for (int i = 1; i <= 3; i++)
            {
                System.Threading.Thread.Sleep(1000);
                ls_str = VeltaRenlass.ReadFile(tmppath);
                if (ls_str.Length > 3)
                {
                    // A '*' in the third character counts as success and returns "0"; a shorter or
                    // different reply returns the scale number, which the caller treats as
                    // failure.
                    if (ls_str.Substring(2, 1) == "*")
                    {
                        ls_bal_next_no = "0";
                        break;
                    }
                    else
                    {
                        ls_bal_next_no = fs_blanceid;
                        continue;
                    }
                }
                else
                {
                    ls_bal_next_no = fs_blanceid;
                    continue;
                }
            }
            return ls_bal_next_no;
        }

        /// <summary>
        /// 通讯控制
        /// </summary>
        /// <param name="path"></param>
        /// <param name="fs_ctrlstr"></param>
        public void CtrlDibalcom(string path, string fs_ctrlstr)
        {
            // The command is a single letter (s, S or R in this code) written to ctrl.txt.
            string ctrpath = path + @"ctrl.txt";
            StringBuilder sb = new StringBuilder();
            sb.Append(fs_ctrlstr);
            VeltaRenlass.Writefile(ctrpath, sb.ToString(), null);
            // Blocks in 100 ms steps until the external program deletes the file; there is no
            // timeout, so the caller waits as long as the file stays.
            while (File.Exists(ctrpath))
            {
                System.Threading.Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Rewrites text in the system ANSI code page for the scale's name fields. Single bytes
        /// pass through unchanged, listed full-width punctuation becomes its ASCII form, and any
        /// other two-byte character is re-encoded as two new bytes.
        /// </summary>
        public string ChinaString(string str)
        {
            string rstr = "";
            string s = "";
            short i3;
            string s1;
            string s2;
            byte[] ll_byte1 = System.Text.Encoding.Default.GetBytes(str);
            for (int i = 0; i < ll_byte1.Length; i++)
            {
                byte ls_char = ll_byte1[i];
                byte[] ll_byte2 = new byte[2];
                ll_byte2[0] = ll_byte1[i];
                // A byte above 160 is treated as the first of a pair and always takes the next
                // byte with it.
                if (ls_char > 160)
                {
                    ll_byte2[1] = ll_byte1[i + 1];
                    string tmpChars = System.Text.Encoding.Default.GetString(ll_byte2);
                    switch (tmpChars)
                    {
                        // Full-width punctuation maps to one ASCII character; both quote forms
                        // become a single quote.
                        case "！":
                            s = "!";
                            break;
                        case "·":
                            s = "@";
                            break;
                        case "￥":
                            s = "$";
                            break;
                        case "—":
                            s = "-";
                            break;
                        case "（":
                            s = "(";
                            break;
                        case "）":
                            s = ")";
                            break;
                        case "？":
                            s = "?";
                            break;
                        case "》":
                            s = ">";
                            break;
                        case "《":
                            s = "<";
                            break;
                        case "。":
                            s = ".";
                            break;
                        case "，":
                            s = ",";
                            break;
                        case "“":
                            s = "\'";
                            break;
                        case "’":
                            s = "\'";
                            break;
                        case "；":
                            s = ";";
                            break;
                        case "：":
                            s = ":";
                            break;
                        default:
                            {
                                // Each byte minus 160 is written as two decimal digits, and the
                                // four digits are read as a number. Bytes 176 and 161 give "16"
                                // and "01", so 1601.
                                byte bArry = ll_byte2[0];
                                i3 = ll_byte2[1];
                                s1 = ((short)(bArry) - 160).ToString().PadLeft(2, '0');
                                i3 = (short)(i3 - 160);
                                s2 = i3.ToString().PadLeft(2, '0');
                                s = s1 + s2;

                                String l_tmps = Convert.ToString(Convert.ToInt64(s), 2).PadLeft(16, '0');
                                String s11 = "";
                                String s22 = "";

                                // The 16-bit binary form is split into bits 13..7 and bits 6..0,
                                // and each part gets its top bit set. 1601 is 0000011001000001,
                                // giving 10001100 (140) and 11000001 (193).
                                s11 = "1" + l_tmps.Substring(2, 7);
                                s22 = "1" + l_tmps.Substring(l_tmps.Length - 7, 7);
                                byte[] by = new byte[] { (byte)Convert.ToInt64(s11, 2), (byte)Convert.ToInt64(s22, 2) };
                                s = System.Text.Encoding.Default.GetString(by);
                                break;
                            }
                    }
                    // Skips the second byte of the pair, which has already been used.
                    i++;
                }
                else
                {
                    // The second array slot stays zero, so the decoded text is the byte followed
                    // by a NUL character.
                    s = System.Text.Encoding.Default.GetString(ll_byte2);
                }
                rstr += s;
            }
            return rstr;
        }

        /// <summary>
        /// Returns 0 once the program's reply appears at the end of TX.TXT, or -1 if TX.TXT reads
        /// blank right after "R" or cannot be opened.
        /// </summary>
        public int SendData(string path)
        {
            string ls_str = "";
            int ll_timeout = 0; //1000为一秒时间
            // The poll interval grows with the record count: 10000 or more waits 10 s between
            // checks, 5000 to 9999 waits 5 s, and fewer waits 3 s.
            if (NumberLine >= 10000)
            {
                ll_timeout = 10000;
            }
            else if (NumberLine >= 5000)
            {
                ll_timeout = 5000;
            }
            else
            {
                ll_timeout = 3000;
            }

            CtrlDibalcom(path, "R");
            ls_str = VeltaRenlass.ReadFile(path + @"TX.TXT");
            if (String.IsNullOrWhiteSpace(ls_str))
            {
                return -1;
            }
            Open_Wait_window("", "开始传输数据.......请稍后");
            byte[] bytearry;
            while (true)
            {
                bytearry = new byte[500];
                try
                {
                    // The stream is closed after each pass.
                    using (FileStream fs = new FileStream(path + @"TX.TXT", FileMode.Open))
                    {
                        // Reads from 133 bytes before the end, or from the start for a shorter
                        // file. The 500-byte buffer is larger, so the unfilled bytes stay zero.
                        fs.Seek(Math.Max(0, fs.Length - 133), SeekOrigin.Begin);
                        fs.Read(bytearry, 0, 500);
                    }
                }
                catch (System.IO.IOException e)
                {
                    Messages = "0701:迪宝K系列电子秤发送资料失败!" + e.Message;
                    ErrCollention(Messages);
                    return -1;
                }
                ls_str = System.Text.Encoding.Default.GetString(bytearry);
                // Done when '*' first appears at index 1 to 10 of that tail. The loop has no count
                // limit and repeats until that happens.
                if (ls_str.IndexOf("*") > 0 && ls_str.IndexOf("*") <= 10)
                {
                    break;
                }
                Sleep(ll_timeout);
            }
            Close_Wait_window();
            // Cleared only here and at the start of Balance_Trans, so a failed send leaves the
            // count in place.
            NumberLine = 0;
            return 0;
        }

        /// <summary>
        /// 打开fs_file+dibalcom.exe
        /// </summary>
        /// <returns></returns>
        public void OpenDibalcom(string path)
        {
            // A ctrl.txt left behind is deleted first, because CtrlDibalcom would otherwise wait
            // for a file that no new command created.
            if (File.Exists(path + @"ctrl.txt"))
            {
                File.Delete(path + "ctrl.txt");
            }
            int i = 0;
            int j = 0;
            while (true)
            {
                System.Diagnostics.Process[] processlist = System.Diagnostics.Process.GetProcesses();
                //遍历所有进程，根据名称判断                
                foreach (System.Diagnostics.Process theprocess in processlist)
                {
                    if (theprocess.ProcessName.ToUpper() == "DIBALCOM")
                    {
                        i = 1;
                    }
                }
                // Stops once a process named DIBALCOM (any case) is seen. Otherwise it starts the
                // exe and checks again, for at most five starts.
                if (i != 0 || j >= 5)
                    break;
                j = j + 1;
                RunExeByProcess(path + "dibalcom.exe", "min", "", false, false);
            }
        }
    }
}
