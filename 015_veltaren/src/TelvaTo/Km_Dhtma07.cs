/*
 * Builds an item file for networked scales and hands it to helper programs kept in a DHPLUNET
 * subfolder. GetIpByIniFile writes sample config files when they are missing. It then reads scale
 * entries from DH0404.ini, plus per-IP supplier, class and department codes from the shared
 * parameter ini. SetIpToIniFile writes those entries back and regenerates dhip.ini with only the
 * chosen scales. Balance_Trans first needs check_tips to find a non-blank entry after the dhip.ini
 * table header, then checks the helper files. It then has Balance_Exp write the item text file and
 * runs the download executable from inside DHPLUNET.
 */
using veltaren.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;

/*
 * TMA_07电子秤用传输程序
 * */

namespace veltaren.TelvaTo
{
    public class Km_Dhtma07 : VeltaRenlass
    {
        /// <summary>
        /// The text before '*' is the type code and display name, and the class name follows it.
        /// The methods below use only the part before '*', both as the section name in the shared
        /// ini and as each entry's BalanceType. Changing that prefix leaves values stored under the
        /// old section unread.
        /// </summary>
        public static string BalanceType = "0404:大华TMA_07新版联网称*Km_Dhtma07";
        /// <summary>
        /// The field is static, so the result of the last check_tips run is shared by every
        /// instance. check_tips sets it true or false on each of its return paths.
        /// </summary>
        public static Boolean ib_ipflag = false;

        public override void IniDefaultStr()
        {
            // DefaultPlu is the file Balance_Exp writes. The sample dhplupathname.ini written by
            // GetIpByIniFile names .\tma07.txt, which is the same file name inside DHPLUNET.
            DefaultIpFile = Km_BalanceParm.FileDir + @"\DHPLUNET\dhip.ini";
            AllIpFile = Km_BalanceParm.FileDir + @"\DH0404.ini";
            DefaultPlu = Km_BalanceParm.FileDir + @"\DHPLUNET\tma07.txt";
            DefaultMemo = "本款秤支持直接传秤，配置文件 " + DefaultIpFile;
            DefaultNotes = @"确保程序目录下存在子目录DHPLUNET，通过DhSet.exe设置正确的IP地址即可。";
        }

        public override List<IPModle> GetIpByIniFile()
        {
            List<IPModle> listString = new List<IPModle>();
            String path = Km_BalanceParm.FileDir + @"\DHPLUNET";
            try
            {
                // CreateDirectory does nothing when the folder already exists. It only throws on
                // errors such as a bad path or missing rights, and those end here with an empty
                // list.
                DirectoryInfo di = Directory.CreateDirectory(path);
                if (!di.Exists)
                {
                    di.Create();
                }
            }
            catch
            {
                Messages = "程序创建文件夹[!" + path + "]失败!\r\n请手动创建！";
                ErrCollention(Messages);
                return listString;
            }

            // Both sample files are written only when dhip.ini is missing, so an existing dhip.ini
            // leaves dhplupathname.ini untouched. IpIniStr keeps whatever text was written last.
            if (!System.IO.File.Exists(DefaultIpFile))
            {
                StreamWriter sw = new StreamWriter(
                       new FileStream(Km_BalanceParm.FileDir + @"\DHPLUNET\dhplupathname.ini", FileMode.Create, FileAccess.ReadWrite));
                String ss = "PLU路径说明:\t在下面的_PLU_PATH_后写入要下载的PLU路径名和文件名\r\n\r\n_PLU_PATH_.\\tma07.txt";
                IpIniStr = ss;
                sw.Write(ss);
                sw.Flush();
                sw.Close();

                ss = "秤型说明:1 代表\tTMBZ_5位单价条码秤\r\n2 代表 TMBZ_6位单价条码秤\r\n3 代表 TMA_07年新版条码秤\r\n每个IP地址后面的对应该秤秤型,以空格或Tab格开\r\n\r\nIP地址\t\t秤型\r\n192.168.252.123   3\r\n192.168.252.124   3\r\n";
                sw = new StreamWriter(
                       new FileStream(DefaultIpFile, FileMode.Create, FileAccess.ReadWrite));
                IpIniStr = ss;
                sw.Write(ss);
                sw.Flush();
                sw.Close();
            }

            // This writes two sample sections, [1] and [2], each with configs=1, so both samples
            // start out chosen.
            if (!System.IO.File.Exists(AllIpFile))
            {
                String ss = "\r\n[1]\r\nIP=192.168.252.123\r\nconfigs=1\r\n\r\n[2]\r\nIP=192.168.252.124\r\nconfigs=1\r\n";
                StreamWriter sw = new StreamWriter(
                       new FileStream(AllIpFile, FileMode.Create, FileAccess.ReadWrite));
                IpIniStr = ss;
                sw.Write(ss);
                sw.Flush();
                sw.Close();
            }

            if (System.IO.File.Exists(AllIpFile))
            {
                String str = BalanceType.Substring(0, BalanceType.IndexOf("*"));
                Km_IniFile oIniFile = new Km_IniFile();
                // Sections are read in order starting at 1, and at most 50 are read. The first
                // section with no IP ends the list, so a numbering gap hides every section after
                // it.
                for (int i = 1; i <= 50; i++)
                {
                    string item = oIniFile.ReadStringByFile(AllIpFile, i.ToString(), "IP", "");
                    if (item == "")
                    {
                        break;
                    }
                    // Supplier, class and department codes come from the shared parameter ini, not
                    // DH0404.ini. They sit under the type-code section with the IP as key prefix,
                    // e.g. IP + "SUP". configs defaults to "0", so a section without it counts as
                    // not chosen.
                    IPModle ipmode = new IPModle
                    {
                        IsChoose = oIniFile.ReadStringByFile(AllIpFile, i.ToString(), "configs", "0"),
                        IPAddress = item,
                        BalanceName = i.ToString(),
                        BalanceType = str,
                        SupNo = oIniFile.ReadStringByFile(Km_BalanceParm.IniFileName, str, item + "SUP", ""),
                        ClassNo = oIniFile.ReadStringByFile(Km_BalanceParm.IniFileName, str, item + "CLS", ""),
                        DeptNo = oIniFile.ReadStringByFile(Km_BalanceParm.IniFileName, str, item + "DEPT", ""),
                        Memo =  oIniFile.ReadStringByFile(AllIpFile, i.ToString(), "memo", "")
                    };

                    listString.Add(ipmode);
                }
            }
            return listString;
        }

        public override void SetIpToIniFile(List<IPModle> ipLIst)
        {
            // An empty list removes only dhip.ini; DH0404.ini and the codes in the shared ini
            // remain. check_tips then fails until scales are saved again.
            if (ipLIst == null || ipLIst.Count==0)
            {
                System.IO.File.Delete(DefaultIpFile);
                return;
            }

            String allip = "";
            String quedingcfg = "秤型说明:1 代表\tTMBZ_5位单价条码秤\r\n        2 代表 TMBZ_6位单价条码秤\r\n        3 代表 TMA_07年新版条码秤\r\n每个IP地址后面的对应该秤秤型,以空格或Tab格开\r\n\r\nIP地址\t\t秤型\r\n";

            // 先删除旧配置文件
            String INIFILENAME = Km_BalanceParm.FileDir + @"\DH0404.ini";
            // Deleting first stops sections from a longer earlier list from surviving. Sections
            // are then renumbered 1..n in list order.
            System.IO.File.Delete(INIFILENAME);

            Km_IniFile oIniFile = new Km_IniFile(INIFILENAME);
            String str = BalanceType.Substring(0, BalanceType.IndexOf("*"));
            for (int i = 0; i < ipLIst.Count; i++)
            {
                IPModle model = ipLIst[i];
                oIniFile.WriteString((i + 1).ToString(), "configs", model.IsChoose);
                oIniFile.WriteString((i + 1).ToString(), "IP", model.IPAddress);
                oIniFile.WriteString((i + 1).ToString(), "PORT", model.Port);
                oIniFile.WriteString((i + 1).ToString(), "memo", model.Memo);

                oIniFile.WriteStringByFile(Km_BalanceParm.IniFileName, str, model.IPAddress + "SUP", model.SupNo);
                oIniFile.WriteStringByFile(Km_BalanceParm.IniFileName, str, model.IPAddress + "CLS", model.ClassNo);
                oIniFile.WriteStringByFile(Km_BalanceParm.IniFileName, str, model.IPAddress + "DEPT", model.DeptNo);

                // Only chosen scales reach dhip.ini, each with type 3 after the IP. If none is
                // chosen, nothing follows the header, so check_tips later rejects the file and
                // Balance_Trans stops.
                if (model.IsChoose == "1")
                {
                    allip = allip + model.IPAddress + " 3\r\n";
                }
            }

            //开始配置
            IpIniStr = quedingcfg + allip;
            // FileMode.Create truncates the file, so dhip.ini holds just the header plus the
            // currently chosen IPs.
            StreamWriter sw = new StreamWriter(new FileStream(DefaultIpFile, FileMode.Create, FileAccess.Write));
            sw.Write(IpIniStr);
            sw.Flush();
            sw.Close();
        }

        public override int Balance_Trans(DataTable dt)
        {
            string tmpDir = Km_BalanceParm.FileDir + @"\DHPLUNET";
            BalanceResult = new RespBalanceResult();
            try
            {
                DirectoryInfo di;
                // Any exception from creating the folder is swallowed by the empty catch below.
                // The missing-file checks further down then decide whether to go on.
                di = Directory.CreateDirectory(tmpDir);
                if (!di.Exists)
                {
                    Messages = "请先将接口文件拷贝到安装目录的DHPLUNET下！";
                    ErrCollention(Messages);
                    return -1;
                }
            }
            catch
            { }

            int ll_ret = 0;
            // check_tips is the gate here: it returns -1 when dhip.ini is missing or lists nothing
            // after its header.
            ll_ret = check_tips(ref ll_ret);
            if (ll_ret == -1)
            {
                MessageBox.Show("运行目录下的dhset.exe可以设置IP.", "提示信息");
                ErrCollention(Messages);
                return -1;
            }


            // Each of these three file checks stops the transfer with status -1 and reports
            // through both ErrCollention and ListBalanceResult.
            if (!File.Exists(Km_BalanceParm.FileDir + @"\DHPLUNET\DhSet.exe"))
            {
                Messages = "大华TMA_07新版联网称传称接口不完整，缺少DhSet.exe！";
                ErrCollention(Messages);
                BalanceResult.Message = Messages;
                BalanceResult.Status = -1;
                ListBalanceResult(BalanceResult);
                return -1;
            }

            if (!File.Exists(Km_BalanceParm.FileDir + @"\DHPLUNET\DhPluDownload.exe"))
            {
                Messages = "大华TMA_07新版联网称传称接口不完整，缺少DhPluDownload.exe！";
                ErrCollention(Messages);
                BalanceResult.Message = Messages;
                BalanceResult.Status = -1;
                ListBalanceResult(BalanceResult);
                return -1;
            }

            if (!File.Exists(Km_BalanceParm.FileDir + @"\DHPLUNET\dhplupathname.ini"))
            {
                Messages = "大华TMA_07新版联网称传称接口不完整，缺少dhplupathname.ini！";
                ErrCollention(Messages);
                BalanceResult.Message = Messages;
                BalanceResult.Status = -1;
                ListBalanceResult(BalanceResult);
                return -1;
            }

            // The item file has to exist before the download executable runs. Balance_Exp returns
            // true on every path, so its result is not checked.
            Balance_Exp(dt);

            // The working directory is DHPLUNET during the run, so relative paths such as the
            // .\tma07.txt entry resolve there. It is set back afterwards, but an exception from
            // RunExeByProcess would skip that restore.
            Directory.SetCurrentDirectory(Km_BalanceParm.FileDir + @"\DHPLUNET");
            RunExeByProcess(Km_BalanceParm.FileDir + @"\DHPLUNET\DhPluDownload.exe", "", "", false, false);
            Directory.SetCurrentDirectory(Km_BalanceParm.FileDir);

            // Status 1 is set without reading any outcome from the process. The message asks for
            // prices to be checked on the scale.
            BalanceResult.Message = "传输服务成功！为确保传秤成功，请人工核对秤上的价格!";
            BalanceResult.Status = 1;
            ListBalanceResult(BalanceResult);
            return 1;
        }

        public override bool Balance_Exp(DataTable dt, IPModle mode = null)
        {
            StringBuilder pluTxt = new StringBuilder();
            // Only rows with auto_flag "1" produce a line. Each line is a fixed-width record, then
            // ##-separated text, then CRLF, and the whole file is overwritten on every call.
            foreach (DataRow row in dt.Rows)
            {
                string goodsnpt = "";
                //判断是否需要传，只有auto_flag = 1 才需要传买
                if (row["auto_flag"].ToString() == "1")
                {
                    // The PLU number is the last 5 (or 4) digits of id, zero padded: id 7 gives
                    // "00007" and id 123456 gives "23456". An all-zero result becomes 1, so ids
                    // 100000 and 1 share PLU 00001.
                    if (Km_BalanceParm.Bs_dhplulen5 == "1")
                    {
                        goodsnpt = row["id"].ToString().PadLeft(5, '0').Substring(row["id"].ToString().PadLeft(5, '0').Length - 5);
                        if (goodsnpt == "00000")
                        {
                            goodsnpt = "00001";
                        };
                    }
                    else
                    {
                        goodsnpt = row["id"].ToString().PadLeft(4, '0').Substring(row["id"].ToString().PadLeft(4, '0').Length - 4);
                        if (goodsnpt == "0000")
                        {
                            goodsnpt = "0001";
                        };
                    }

                    pluTxt.Append("1P" + goodsnpt + "A");
                    // This takes the first 7 characters after left padding, so longer codes are
                    // cut from the right; "123" becomes "0000123".
                    pluTxt.Append(row["item_subno"].ToString().PadLeft(7, '0').Substring(0, 7));

                    String tmp_pric;
                    // The special price is used only when the SpecPrice switch is "1" and
                    // spec_price is non-zero. Either price goes out as cents in six digits: 12.5
                    // becomes 1250.00 and prints as "001250".
                    if (row["spec_price"] == null || Km_ConverHelper.ToDecimal(row["spec_price"]) == 0 || Km_BalanceParm.SpecPrice != "1")
                    {
                        tmp_pric = (Math.Round(Km_ConverHelper.ToDecimal(row["sale_price"]), 2) * 100).ToString("000000");
                    }
                    else
                    {
                        tmp_pric = (Math.Round(Km_ConverHelper.ToDecimal(row["spec_price"]), 2) * 100).ToString("000000");
                    }
                    pluTxt.Append(tmp_pric);
                    pluTxt.Append(row["weighing"].ToString() == "1" ? "0" : "1"); // 计重标志
                    pluTxt.Append("000000");//皮重
                    // This takes the first three characters after padding, so 7 becomes "007" and
                    // longer values are cut from the right.
                    pluTxt.Append(row["valid_days"].ToString().PadLeft(3, '0').Substring(0, 3));//保质期天数
                    pluTxt.Append(Km_BalanceParm.FreshNo.PadLeft(2, '0').Substring(0, 2) + "00");//宽坐标
                    pluTxt.Append("".PadLeft(13, '0')); // 宽坐标THE

                    pluTxt.Append("".PadLeft(5, '0')); // 折扣
                    pluTxt.Append("".PadLeft(2, '0'));
                    pluTxt.Append("00");
                    pluTxt.Append("000000000000000000000000"); // 图片地址

                    string pluname;
                    if (Km_BalanceParm.FullName == "1")
                    {
                        pluname = row["item_name"].ToString();
                    }
                    else
                    {
                        pluname = row["item_subname"].ToString();
                    }
                    // The limit counts characters, not bytes.
                    if (pluname.Length > 20)
                    {
                        pluname = pluname.Substring(0, 20);
                    }

                    pluTxt.Append("##" + pluname);
                    pluTxt.Append("##");
                    pluTxt.Append("##");

                    pluTxt.Append("\r\n");
                }
            }
            VeltaRenlass.Writefile(DefaultPlu, pluTxt.ToString(), null);               // 写PLU
            return true;
        }

        /**
        * 检测连接提示
        * */
        private int check_tips(ref int ll_ret)
        {
            Km_IniFile ini = new Km_IniFile();
            string ls_ipfilepath = Km_BalanceParm.FileDir + @"\DHPLUNET\dhip.ini";
            ini.FileName = Km_BalanceParm.FileDir + @"\DHPLUNET\dhip.ini";

            if (ib_ipflag)
            {
                ll_ret = 1;
            }

            Km_Log.WriteLog("0404 IP检测路径:" + ls_ipfilepath, "", null);
            if (File.Exists(ls_ipfilepath))
            {
                string ses = ini.readfile();
                // Only non-blank text after the table header makes the check pass. The piece
                // before the header does not count.
                string[] ip_list = ses.Split(new string[] { "IP地址\t\t秤型" }, StringSplitOptions.None);
                if (ip_list.Length > 1 && ip_list[ip_list.Length - 1].Trim().Length > 0)
                {
                    ib_ipflag = true;
                    ll_ret = 1;
                    return ll_ret;
                }
                else
                {
                    ib_ipflag = false;
                    ll_ret = -1;
                    return ll_ret;
                }
            }
            ib_ipflag = false;
            ll_ret = -1;
            return ll_ret;
        }
    }
}
