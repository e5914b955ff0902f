/*
 * Sends item (PLU) records to one or more networked label scales by driving the external
 * dibalcom.exe program through files in its install folder. The scale list lives in an INI file:
 * GetIpByIniFile seeds it with three sample sections and reads it back, and SetIpToIniFile
 * rewrites it. Balance_Trans checks the install folder. For each chosen scale of this type it
 * writes a command file and probes the link, and for scales that answer it appends fixed-width L2,
 * L3 and L4 text records to one buffer. The buffer goes to tx.txt at the end, and SendData polls
 * that file until a reply marker appears. Each exchange goes through CtrlDibalcom, which writes a
 * one-letter command to ctrl.txt and blocks until that file is gone.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;

namespace veltaren.TelvaTo
{
    public class Km_Dibao0702:VeltaRenlass
    {
        /// <summary>
        /// The text before "*" is the type name. GetIpByIniFile stores it in each IPModle, and
        /// Balance_Trans only handles scales whose BalanceType equals it.
        /// </summary>
        public static string BalanceType = "0702:迪宝L系列电子秤*Km_Dibao0702";
        /// <summary>
        /// Counts the rows queued since the last successful SendData. It is static, so it adds up
        /// over every scale in one transfer, and SendData uses it to pick the reply poll interval.
        /// </summary>
        public static long NumberLine = 0;      

        /// <summary>
        /// Blocks the calling thread for the given number of milliseconds; SendData calls it
        /// between reply polls.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("KERNEL32.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, EntryPoint = "Sleep")]
        public static extern void Sleep(int DataType);

        /// <summary>
        /// The wait-window calls come from seinweb.dll, which the notes below require in the
        /// program folder. They are always called with an empty path and a message text.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("seinweb.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, EntryPoint = "Open_Wait_window")]
        public static extern void Open_Wait_window(StringBuilder path, StringBuilder as_exe);

        [System.Runtime.InteropServices.DllImport("seinweb.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, EntryPoint = "Close_Wait_window")]
        public static extern void Close_Wait_window();

        /// <summary>
        /// The scale-list file sits under Km_BalanceParm.FileDir, and the memo shown to the user
        /// repeats that full path.
        /// </summary>
        public override void IniDefaultStr()
        {
            DefaultIpFile = Km_BalanceParm.FileDir + "\\DibalCOM_L.ini";
            AllIpFile = "";
            DefaultPlu =  "";
            DefaultMemo = "本款秤支持直接传秤，配置文件 "+ DefaultIpFile;
            DefaultNotes = "先安装好厂家提供的dibalcom程序，确保程序目录下存在SEINWEB.DLL，设置安装路径、多秤传输数和正确的IP地址即可";
        }

        public override List<IPModle> GetIpByIniFile()
        {
            var iniFile = new Km_IniFile(DefaultIpFile);
            var mainIni = new Km_IniFile(Km_BalanceParm.IniFileName);
            List<IPModle> ipLsit = new List<IPModle>();
            // A missing file is seeded with an install path, group "00", a count of 3 and three
            // sample sections, so a first run returns those three scales.
            if(!File.Exists(DefaultIpFile))
            {
                iniFile.WriteString("CONFIG", "DibalCom安装路径", Km_BalanceParm.FileDir + "\\DibalCOM\\");
                iniFile.WriteString("CONFIG", "组号", "00");
                iniFile.WriteString("CONFIG", "多秤传输", "3");
                iniFile.WriteString("1", "秤号", "00");
                iniFile.WriteString("1", "迪宝秤IP地址", "192.168.252.158");
                iniFile.WriteString("2", "秤号", "01");
                iniFile.WriteString("2", "迪宝秤IP地址", "192.168.252.159");
                iniFile.WriteString("3", "秤号", "02");
                iniFile.WriteString("3", "迪宝秤IP地址", "192.168.252.160");              
            }
            if (File.Exists(DefaultIpFile))
            {
                // The "多秤传输" key sets how many numbered sections, "1".."scaleCount", are read. Sections
                // with no IP address are skipped. A missing or non-numeric count gives 0 scales.
                var scaleCount = Km_ConverHelper.ToInt(iniFile.ReadString("CONFIG", "多秤传输", "0"));
                for (int i = 1; i <= scaleCount; i++)
                {
                    var ip = iniFile.ReadString(i.ToString(), "迪宝秤IP地址", "");
                    // "configs" is the selection flag, and a section without it counts as selected
                    // ("1").
                    var ischoose = iniFile.ReadString(i.ToString(), "configs", "1");
                    if (ip == "") continue;
                    var balanceName = iniFile.ReadString(i.ToString(), "秤号", "");
                    // An empty scale number falls back to the section index in two digits, e.g.
                    // section 3 becomes "03".
                    IPModle ipmodle = new IPModle()
                    {
                        IsChoose = ischoose,
                        IPAddress = ip,
                        BalanceName = balanceName==""? i.ToString("00"): balanceName,
                        BalanceType = BalanceType.Substring(0, BalanceType.IndexOf("*"))
                    };
                    this.GetIPMemo(ipmodle);
                    ipLsit.Add(ipmodle);
                }
            }
            return ipLsit;
        }

        /// <summary>
        /// The file is replaced, not updated, so sections left over from a longer earlier list are
        /// dropped. The count key always equals the list length, and sections are numbered from 1
        /// in list order.
        /// </summary>
        public override void SetIpToIniFile(List<IPModle> ipLIst)
        {
            // A null or empty list only deletes the file, so the next GetIpByIniFile call writes
            // the three sample scales again.
            if (ipLIst == null || ipLIst.Count == 0)
            {
                File.Delete(DefaultIpFile);
                return;
            }
            File.Delete(DefaultIpFile);
            var iniFile = new Km_IniFile(DefaultIpFile);
            iniFile.WriteString("CONFIG", "DibalCom安装路径", Km_BalanceParm.FileDir + "\\DibalCOM\\");
            iniFile.WriteString("CONFIG", "组号", "00");
            iniFile.WriteString("CONFIG", "多秤传输", ipLIst.Count.ToString());
            for (int i = 0; i < ipLIst.Count; i++)
            {
                var ipModle = ipLIst[i];
                iniFile.WriteString((i + 1).ToString(), "秤号", ipModle.BalanceName);
                iniFile.WriteString((i + 1).ToString(), "迪宝秤IP地址", ipModle.IPAddress);
                iniFile.WriteString((i + 1).ToString(), "configs", ipModle.IsChoose);
                this.SetIPMemo(ipModle);
            }
        }

        #region 执行传称
        /// <summary>
        /// 执行传输数据
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public override int Balance_Trans(DataTable dt)
        {
            // This is the same file as DefaultIpFile. A trailing backslash is forced on the
            // install path so that file names can be appended to it directly.
            Km_IniFile rw = new Km_IniFile($@"{Km_BalanceParm.FileDir}\DibalCOM_L.ini");
            var path = rw.ReadString("CONFIG", "DibalCom安装路径", $"{Km_BalanceParm.FileDir}\\DibalCOM\\");
            if (!path.EndsWith(@"\"))
            {
                path += @"\";
            }
            var groupno = rw.ReadString("CONFIG", "组号", "00");
            // All three files must already exist in the install folder. Any missing one stops the
            // transfer with -1 before any scale is contacted.
            if (!File.Exists(path + @"dibalcom.exe"))
            {
                Messages = "0702:迪宝L系列电子秤dibalcom路径不正确,dibalcom.exe不存在!!";
                ErrCollention(Messages);
                return -1;
            }
            if (!File.Exists(path + @"tx.txt"))
            {
                Messages = "0702:迪宝L系列电子秤dibalcom路径不正确,tx.txt不存在!!";
                ErrCollention(Messages);
                return -1;
            }
            if (!File.Exists(path + @"rx.txt"))
            {
                Messages = "0702:迪宝L系列电子秤dibalcom路径不正确,rx.txt不存在!!";
                ErrCollention(Messages);
                return -1;
            }
            System.Text.StringBuilder pludata = new System.Text.StringBuilder();
            string linked = ""; // "-d" lines of the scales that passed the link test, whose records go into pludata
            for (int j = 0; j < Km_BalanceParm.ListIPAddress.Count; j++)
            {
                // Only scales flagged "1" whose type equals the text before "*" in BalanceType are
                // handled.
                if (Km_BalanceParm.ListIPAddress[j].IsChoose != "1" || Km_BalanceParm.ListIPAddress[j].BalanceType != "0702:迪宝L系列电子秤") continue; //跳过未选秤
                // dibalcom.exe is started, minimized, once for each handled scale.
                RunExeByProcess($@"{path}dibalcom.exe", "min", "", false, false);
                DataRow[] rows = GetFilterRows(dt, Km_BalanceParm.ListIPAddress[j]);

                // The scale id is read from INI section j+1, matching the scale's position in
                // ListIPAddress, and defaults to "00". It prefixes the probe and every record for
                // this scale.
                string fs_blanceid = rw.ReadString((j + 1).ToString(), "秤号", "00");
                // The command file lists the scales that already passed the probe plus this one,
                // so after the loop it addresses every linked scale.
                SetCtrl(path + @"DIBCTRL.TXT", "", fs_blanceid, Km_BalanceParm.ListIPAddress[j].IPAddress.ToString(), linked);
                Open_Wait_window(new StringBuilder(""), new StringBuilder("正在写入数据......."));
                // On a failed probe the IP is logged and the scale is skipped: it is not added to
                // linked and none of its rows are queued.
                if (TestCommunication(path, fs_blanceid) !="0" )
                {
                    Messages = "0702:迪宝L系列电子秤" + Km_BalanceParm.ListIPAddress[j].IPAddress.ToString() + "连接不成功！";
                    ErrCollention(Messages);                    
                    continue;
                }
                linked += "-d " + fs_blanceid + "#" + Km_BalanceParm.ListIPAddress[j].IPAddress.ToString() + ":3000\r\n";
                CtrlDibalcom(path, "S");
                // tx.txt is emptied after the probe. The queued records are written only once,
                // after all scales are done.
                Writefile(path + @"tx.txt", "", null);         
                foreach (DataRow row in rows)
                {
                    // Only rows with auto_flag "1" are queued and counted in NumberLine.
                    if (row["auto_flag"].ToString() != "1") continue;
                    NumberLine++;                     
                    string item_name;
                    string price;
                    string PLU;
                    string logistics;
                    PLU = row["item_subno"].ToString();
                    // The PLU is always six characters. "1234567" is cut to "12345" and padded to
                    // "012345", while "42" becomes "000042".
                    if (PLU.Length > 5)
                    {
                        PLU = PLU.Substring(0, 5).PadLeft(6, '0');                      
                    }
                    else
                    {
                        PLU = PLU.PadLeft(6, '0');
                    }
                    // flow_id is formatted with at least three digits and then cut to three, so 7
                    // gives "007" and 1234 gives "123".
                    logistics = Km_ConverHelper.ToInt64(row["flow_id"].ToString()).ToString("000").Substring(0, 3);
                    if (Km_BalanceParm.FullName == "1")
                    {
                        item_name = row["item_name"].ToString();
                    }
                    else
                    {
                        item_name = row["item_subname"].ToString();
                    }
                    // The special price is used only when it is non-zero and SpecPrice is "1";
                    // otherwise the sale price is used.
                    if (row["spec_price"] == null || Km_ConverHelper.ToDecimal(row["spec_price"]) == 0 || Km_BalanceParm.SpecPrice != "1")
                    {
                        // The price is sent in hundredths. For example, 12.5 becomes 1250, and
                        // since Math.Round on decimal rounds a midpoint to even, 2.345 becomes
                        // 2.34 and then 234.
                        price = ((Math.Round(Km_ConverHelper.ToDecimal(row["sale_price"]), 2)) * 100).ToString("#######0");
                    }
                    else
                    {
                        price = ((Math.Round(Km_ConverHelper.ToDecimal(row["spec_price"]), 2)) * 100).ToString("#######0");
                    }
                    // The comparison is against the value in hundredths, so any price over 999999
                    // hundredths (above 9999.99) is sent as zero.
                    if (Convert.ToDouble(price) > 999999)
                    {
                        price = "0";
                    }
                    int labelNumMode = 1;
                    double tare = Km_ConverHelper.ToDouble(row["tare"]);
                    int doutYyyyMmDd = 0;
                    string other1;
                    string other2;
                    string other3;
                    other1 = row["other1"].ToString();
                    other2 = row["other2"].ToString();
                    other3 = row["other3"].ToString();
                    // The name is converted first and then cut or space-padded to exactly 24
                    // characters, which keeps the L2 layout fixed.
                    item_name = ChinaString(item_name);
                    if (item_name.Length > 24)
                    {
                        item_name = item_name.Substring(0, 24);
                    }
                    else
                    {
                        item_name = item_name.PadRight(24, ' ');
                    }
                    // Record L2 holds the scale id, group, PLU, flow code, a 24-character name,
                    // blank and zero filler, and the price in six digits.
                    pludata.Append(fs_blanceid);
                    pludata.Append("L2" + groupno + "A");
                    pludata.Append(PLU);
                    pludata.Append(logistics);
                    pludata.Append(item_name);
                    pludata.Append("".PadLeft(24, ' '));
                    pludata.Append("000000000000000000000000");
                    pludata.Append(price.PadLeft(6, '0'));
                    pludata.Append("000000");
                    pludata.Append("".PadLeft(34, '0'));                      
                    pludata.Append("\r\n");

                    // Record L3 holds the scale id, "L3" and the group with no "A", then the PLU.
                    // Next come a flag that is "0" when weighing is "1" and "1" otherwise,
                    // valid_days in six digits, label mode "000001" and tare×1000 in five digits
                    // (0.05 gives "00050"), followed by zero filler.
                    pludata.Append(fs_blanceid);
                    pludata.Append("L3" + groupno);
                    pludata.Append(PLU);
                    pludata.Append(row["weighing"].ToString() == "1" ? "0" : "1");
                    pludata.Append((Km_ConverHelper.ToInt64(row["valid_days"])).ToString("000000"));
                    pludata.Append((labelNumMode).ToString("000000"));
                    pludata.Append((tare * 1000).ToString("00000"));
                    pludata.Append(("0000"));
                    pludata.Append(("0000"));
                    pludata.Append((doutYyyyMmDd).ToString("0000"));
                    pludata.Append(("00"));
                    pludata.Append("".PadLeft(128, '0'));
                    pludata.Append("\r\n");

                    // Each extra text longer than two characters becomes an L4 record, numbered 1
                    // to 3 after the PLU, with its text cut or space-padded to 48 characters.
                    // Shorter texts produce no record.
                    if (other1.Length > 2)
                    {
                        other1 = ChinaString(other1);
                        if (other1.Length > 48)
                        {
                            other1 = other1.Substring(0, 48);
                        }
                        else
                        {
                            other1 = other1.PadRight(48, ' ');
                        }
                        pludata.Append(fs_blanceid);
                        pludata.Append("L4" + groupno);
                        pludata.Append(PLU);
                        pludata.Append("1");
                        pludata.Append(other1);
                        pludata.Append("".PadRight(128, '0'));
                        pludata.Append("\r\n");
                    }
                    if (other2.Length > 2)
                    {
                        other2 = ChinaString(other2);
                        if (other2.Length > 48)
                        {
                            other2 = other2.Substring(0, 48);
                        }
                        else
                        {
                            other2 = other2.PadRight(48, ' ');
                        }
                        pludata.Append(fs_blanceid);
                        pludata.Append("L4" + groupno);
                        pludata.Append(PLU);
                        pludata.Append("2");
                        pludata.Append(other2);
                        pludata.Append("".PadRight(128, '0'));
                        pludata.Append("\r\n");
                    }
                    if (other3.Length > 2)
                    {
                        other3 = ChinaString(other3);
                        if (other3.Length > 48)
                        {
                            other3 = other3.Substring(0, 48);
                        }
                        else
                        {
                            other3 = other3.PadRight(48, ' ');
                        }
                        pludata.Append(fs_blanceid);
                        pludata.Append("L4" + groupno);
                        pludata.Append(PLU);
                        pludata.Append("3");
                        pludata.Append(other3);
                        pludata.Append("".PadRight(128, '0'));
                        pludata.Append("\r\n");
                    }
                }

            }
            // An empty buffer means that no chosen scale linked or that no row had auto_flag "1".
            // The wait window is closed and -1 is returned.
            if (string.IsNullOrWhiteSpace(pludata.ToString()))
            {
                Close_Wait_window();
                Messages = "Pludata为空，请检查!!";
                ErrCollention(Messages);
                return -1;
            }
            // The records of all linked scales go into tx.txt in one write. The order is "s"
            // before SendData and "S" after a confirmed reply.
            Writefile(path + @"tx.txt", pludata.ToString(), null);
            CtrlDibalcom(path, "s");
            if (SendData(path) != 0)
            {
                Close_Wait_window();
                Messages = "0702:迪宝L系列电子秤发送资料失败!";
                ErrCollention(Messages);
                return -1;
            }
            CtrlDibalcom(path, "S");
            return 1;
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// 创建ctrl命令（用来处理数据交互）文件
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="port"></param>
        /// <param name="DBscalecode"></param>
        /// <param name="ip"></param>
        public void SetCtrl(string filename, string port, string DBscalecode, string ip, string linked = "")
        {
            // port is written as it is after "-p", and Balance_Trans passes an empty string. Each
            // call overwrites the whole file.
            System.Text.StringBuilder str = new System.Text.StringBuilder();
            // The command lines are options for dibalcom.exe. The last ones bind each scale id
            // (the linked ones before, then this one) to its IP address and port 3000.
            str.Append("-t TX.TXT\r\n");
            str.Append("-r RX.TXT\r\n");
            str.Append("-b 8\r\n");
            str.Append("-v 19200\r\n");
            str.Append("-p " + port + "\r\n");
            str.Append("-P \r\n");
            str.Append("-a 0\r\n");
            str.Append("-T 04,50\r\n");
            str.Append("-I 1\r\n");
            str.Append("-w 0\r\n");
            str.Append("-f 0\r\n");
            str.Append("-C 0\r\n");
            str.Append("-D 25000\r\n");
            str.Append("-R 25001\r\n");
            str.Append("-e 0\r\n");
            str.Append("-m 1\r\n");
            str.Append("-L 1\r\n");
            str.Append("-S 1\r\n");
            str.Append("-i c:\\user\\scaleuser\\dibalcom\\InfoService\\\r\n");
            str.Append("-A 1\r\n");
            str.Append("-j 3000,30001\r\n");
            str.Append("-k 3000,30001\r\n");
            str.Append("-B COM1\r\n");
            str.Append("-U 2\r\n");
            str.Append(linked);
            str.Append("-d " + DBscalecode + "#" + ip + ":3000\r\n");//秤的Dibalcom组号，IP，端口号
            Writefile(filename, str.ToString(), null);
        }

        //判断通讯是否成功
        public string TestCommunication(string path, string fs_blanceid)
        {
            // The probe uses TX.TXT, the same file as the PLU data, so it replaces whatever that
            // file held.
            string fullFilename = path + @"TX.TXT";
            string ls_code = "0";
            System.Text.StringBuilder str_context = new System.Text.StringBuilder();
            // The probe record is the scale id, "L200" and 124 zeros, so id "01" gives a
            // 130-character line.
            str_context.Append(fs_blanceid + "L200" + "".PadLeft(124, '0'));
     
            Writefile(fullFilename, str_context.ToString(), null);
            CtrlDibalcom(path, "s");
            System.Threading.Thread.Sleep(20);
            CtrlDibalcom(path, "R");
            string str_rxtmp = "";
            // The reply is read up to three times, one second apart. A third character of "*"
            // returns "0" at once. A reply under four characters or without the marker leaves the
            // scale id as the result, which Balance_Trans treats as failure, so a dead link costs
            // about three seconds.
            for (int li_i = 1; li_i <= 3; li_i++)
            {
                System.Threading.Thread.Sleep(1000);
                str_rxtmp = ReadFile(fullFilename);
                if (str_rxtmp.Length > 3)
                {
                    if (str_rxtmp.Substring(2, 1) == "*")
                    {
                        ls_code = "0";
                        break;
                    }
                    else
                        ls_code = fs_blanceid;
                }
                else
                    ls_code = fs_blanceid;
            }
            return ls_code;
        }

        /// <summary>
        /// Sends one command letter to the running program by writing it to ctrl.txt in the install
        /// folder. It then polls every 100 ms, with no timeout, until the file no longer exists, so
        /// a new command is never written before the previous one is removed. Callers issue "s",
        /// "R" and "S" in fixed orders.
        /// </summary>
        public void CtrlDibalcom(string path, string fs_ctrlstr)
        {
            //生成控制临时文件
            string str_filetmp = path + "ctrl.txt";
            System.Text.StringBuilder str_context = new StringBuilder();
            str_context.Append(fs_ctrlstr);
            Writefile(str_filetmp, str_context.ToString(), null);
            while (System.IO.File.Exists(str_filetmp))
            {
                System.Threading.Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Re-encodes text for the scale using the system default ANSI code page. A byte up to 160
        /// is decoded on its own. A byte above 160 is paired with the next byte, and the pair is
        /// either mapped to ASCII punctuation or rebuilt from its two numbers.
        /// </summary>
        public string ChinaString(string str)
        {
            string rstr = "";
            string str2 = "";
            short rst;
            byte[] al_byte = System.Text.Encoding.Default.GetBytes(str);
            for (int i = 0; i < al_byte.Length; i++)
            {
                byte tempByte = al_byte[i];
                byte[] tempByteTHM = new Byte[2];
                tempByteTHM[0] = (al_byte[i]);
                // A byte above 160 starts a two-byte character, so both branches below also
                // consume the next byte with i++.
                if (tempByte > 160)
                {
                    tempByteTHM[1] = al_byte[i + 1];
                    // 判断有没有特殊字符
                    string specialStr = System.Text.Encoding.Default.GetString(tempByteTHM);
                    // When the pair decodes to one of the listed full-width marks, its ASCII form
                    // is appended and the second byte is skipped. For example, the full-width
                    // comma becomes ",", and both listed quote marks become an apostrophe.
                    if (specialStr!=null && specialStr.Length==1)
                    {
                        str2 = "";
                        switch (specialStr[0])
                        {
                            case '！':
                                str2 = "!";
                                break;
                            case '·':
                                str2 = "@";
                                break;
                            case '￥':
                                str2 = "$";
                                break;
                            case '—':
                                str2 = "-";
                                break;
                            case '（':
                                str2 = "(";
                                break;
                            case '）':
                                str2 = ")";
                                break;
                            case '？':
                                str2 = "?";
                                break;
                            case '》':
                                str2 = ">";
                                break;
                            case '《':
                                str2 = "<";
                                break;
                            case '。':
                                str2 = ".";
                                break;
                            case '，':
                                str2 = ",";
                                break;
                            case '“':
                                str2 = "'";
                                break;
                            case '’':
                                str2 = "'";
                                break;
                            case '；':
                                str2 = ";";
                                break;
                            case '：':
                                str2 = ":";
                                break;
                        }
                        if (!string.IsNullOrWhiteSpace(str2))
                        {
                            rstr += str2;
                            i++;
                            continue;
                        }
                    }

                    // Each byte minus 160 is written in two digits, and the digits are joined and
                    // read as one decimal number. For example, bytes 176 and 161 give "16" and
                    // "01", so 1601, whose 16-bit form is "0000011001000001".
                    byte byte2 = tempByteTHM[0];
                    rst = tempByteTHM[1];     
                    str2 = (byte2 - 160).ToString().PadLeft(2, '0')+(rst - 160).ToString().PadLeft(2, '0');

                    var C0Byte = System.Text.Encoding.Default.GetBytes(Convert.ToInt64(str2).ToString("x")); 
                    string binaryH = System.Convert.ToString(System.Convert.ToInt64(str2), 2).PadLeft(16, '0');
                    string hcode, lcode;
                    hcode = "";
                    lcode = "";
                    // The high byte is "1" plus bits 2 to 8 and the low byte is "1" plus the last
                    // seven bits. 1601 therefore gives "10001100" (140) and "11000001" (193). The
                    // largest possible number, 9595, fits in these 14 bits, so no value bits are
                    // lost.
                    hcode = "1" + binaryH.Substring(2, 7);
                    lcode = "1" + binaryH.Substring(binaryH.Length - 7, 7);
                    byte[] tamp = new byte[] {
                            (byte) System.Convert.ToInt64(hcode, 2),
                            (byte) System.Convert.ToInt64(lcode, 2)
                    };
                    // The two rebuilt bytes are decoded back through the default code page before
                    // being appended.
                    str2 = System.Text.Encoding.Default.GetString(tamp);
                    i++;
                }
                else
                {
                    str2 = System.Text.Encoding.Default.GetString(tempByteTHM);
                }
                rstr = rstr + str2;
            }
            return rstr;
        }

        /// <summary>
        /// 数据传输
        /// </summary>
        /// <param name="path">传输路径</param>
        /// <returns></returns>
        public int SendData(string path)
        {
            string str_line = "";
            int li_waittime;
            
            // The poll interval grows with the queued row count: 3 s below 5000 rows, 5 s from
            // 5000 to 9999 and 10 s from 10000. For example, 6000 rows wait 5000 ms between reads.
            if (NumberLine >= 10000)
            {
                li_waittime = 10000;
            }
            else if (NumberLine >= 5000)
            {
                li_waittime = 5000;
            }
            else
            {
                li_waittime = 3000;
            }
            // After the "R" command TX.TXT must have content; otherwise -1 is returned before the
            // transfer wait window is opened.
            CtrlDibalcom(path, "R");
            str_line = ReadFile(path + @"TX.TXT");
            if (string.IsNullOrWhiteSpace(str_line))
            {
                return -1;
            }
            Open_Wait_window(new StringBuilder(""), new StringBuilder("开始传输数据.......请稍后"));
            // The loop has no attempt limit. It ends only when the marker appears or when an
            // IOException is caught, which returns -1.
            while (true)
            {
                byte[] Dispdata = new Byte[500];
                try
                {
                    using (FileStream ms_Dibal_RX = new System.IO.FileStream(path + @"TX.TXT", System.IO.FileMode.Open)) //读取设备返回数据
                    {
                        // At most the last 133 bytes are read, or the whole file if it is shorter,
                        // and the rest of the 500-byte buffer stays zero.
                        ms_Dibal_RX.Seek(-Math.Min(133, ms_Dibal_RX.Length), System.IO.SeekOrigin.End);
                        ms_Dibal_RX.Read(Dispdata, 0, 500);
                    }
                }
                catch (IOException ioException)
                {
                    Messages = "0702:迪宝L系列电子秤发送资料失败!" + ioException.Message;
                    ErrCollention(Messages);
                    return -1;
                }
                str_line = System.Text.Encoding.Default.GetString(Dispdata);
                // Success is a "*" at index 1 to 10 of that tail; a "*" at index 0 does not count.
                if (str_line.IndexOf("*") > 0 && str_line.IndexOf("*") <= 10)
                    break;
                Sleep(li_waittime);
            }
            Close_Wait_window();
            // NumberLine is cleared only here, after a confirmed reply.
            NumberLine = 0;
            return 0;
        }
        #endregion
    }
}
