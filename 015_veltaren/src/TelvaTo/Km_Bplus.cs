/*
 * Drives one model of networked scale. Scale addresses live in numbered sections of
 * address_all0104.ini. Per-scale supplier, class and department codes live under the BalanceType
 * prefix in the shared Km_BalanceParm.IniFileName file. GetIpByIniFile reads these settings into
 * IPModle lists, and SetIpToIniFile writes them back and mirrors them into the unsuffixed copies.
 * Balance_Trans first saves the chosen list, pings each chosen scale, and exports item rows to the
 * PLU file through Balance_Exp and ItemtoStr. It then writes address_all.ini and Transscale.ini
 * and passes the Transscale.ini path to Transfer_Ethernet, either once for all scales or once per
 * scale, depending on the app_env setting tld_balancebyitemcls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.IO;
using System.Data;
using System.Windows.Forms;
using veltaren.Model;
using System.Runtime.InteropServices;

namespace veltaren.TelvaTo
{
    /// <summary>
    /// Scale driver built on VeltaRenlass, which supplies the shared result and message members
    /// used here (BalanceResult, Messages, ErrCollention, ListBalanceResult, Writefile, PingIp,
    /// GetFilterRows).
    /// </summary>
    public class Km_Bplus : VeltaRenlass
    {
        /// <summary>
        /// The text before "*" ("0104:托利多bPlus") serves as the INI section name for per-IP codes
        /// and as the message prefix. Its first four characters are what Balance_Trans compares
        /// against "0104" to pick out scales of this type.
        /// </summary>
        public static string BalanceType = "0104:托利多bPlus*Km_Bplus";
        /// <summary>
        /// Native entry point in Transfereth.dll, called with the full path of Transscale.ini.
        /// Balance_Trans checks that the DLL exists in Km_BalanceParm.FileDir before any call.
        /// </summary>
        [DllImport("Transfereth.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern long Transfer_Ethernet(string szTrfout);
        /// <summary>
        /// Sets the default file paths and user-facing notes. DefaultIpFile must be set before
        /// GetIpByIniFile runs, because that method only reads addresses when this file exists.
        /// </summary>
        public override void IniDefaultStr()
        {
            DefaultIpFile = Km_BalanceParm.FileDir + "\\Transscale0104.ini";
            AllIpFile = "";
            DefaultPlu = "";
            DefaultMemo = "本款秤支持直接传秤，配置文件 " + DefaultIpFile;
            DefaultNotes = "确保程序目录下存在Transfereth.dll，设置正确的IP地址即可。";
        }

        public override List<IPModle> GetIpByIniFile()
        {
            string allIpFile = Km_BalanceParm.FileDir + "\\address_all0104.ini";
            Km_IniFile ini = new Km_IniFile();
            List<IPModle> result = new List<IPModle>();
            // On the first run, the address file is seeded with three sample scales and
            // THREADNUM=3. Because their NAME values are not "1", the check further down loads all
            // three with IsChoose "0".
            if (!File.Exists(allIpFile))
            {
                ini.WriteStringByFile(allIpFile, "CONFIG", "THREADNUM", "3");
                ini.WriteStringByFile(allIpFile, "1", "IP", "172.30.0.100");
                ini.WriteStringByFile(allIpFile, "1", "PORT", "3001");
                ini.WriteStringByFile(allIpFile, "1", "NAME", "fruit scale");
                ini.WriteStringByFile(allIpFile, "1", "MEMO", "fruit scale");

                ini.WriteStringByFile(allIpFile, "2", "IP", "172.30.2.26");
                ini.WriteStringByFile(allIpFile, "2", "PORT", "3001");
                ini.WriteStringByFile(allIpFile, "2", "NAME", "sea food");
                ini.WriteStringByFile(allIpFile, "2", "MEMO", "sea food");

                ini.WriteStringByFile(allIpFile, "3", "IP", "172.30.3.100");
                ini.WriteStringByFile(allIpFile, "3", "PORT", "3001");
                ini.WriteStringByFile(allIpFile, "3", "NAME", "corn scale");
                ini.WriteStringByFile(allIpFile, "3", "MEMO", "corn scale");
            }
            // Existence of Transscale0104.ini, not of the address file, decides whether any
            // entries are read. Without it, the method returns an empty list even though
            // address_all0104.ini was just created.
            if (File.Exists(DefaultIpFile))
            {
                // THREADNUM is the number of sections to scan, 1..THREADNUM. A missing key gives
                // 0, so nothing is read.
                int threadNum = Km_ConverHelper.ToInt(ini.ReadStringByFile(allIpFile, "CONFIG", "THREADNUM", "0"));
                // Everything before "*" in BalanceType, e.g. "0104:托利多bPlus", is the section name
                // under which SUP, CLS and DEPT are stored per IP in the shared INI file.
                string balanceType = BalanceType.Substring(0, BalanceType.IndexOf("*"));
                for (int i = 1; i <= threadNum; i++)
                {
                    string ip = ini.ReadStringByFile(allIpFile, i.ToString(), "IP", "");
                    // A section with no IP key is skipped, so the result may hold fewer entries
                    // than THREADNUM.
                    if (ip == "")
                        continue;
                    var ipModle = new IPModle()
                   {
                       IPAddress = ip,
                       Port = ini.ReadStringByFile(allIpFile, i.ToString(), "PORT", i.ToString()),
                       BalanceName = ini.ReadStringByFile(allIpFile, i.ToString(), "NAME", i.ToString()),
                       Memo = ini.ReadStringByFile(allIpFile, i.ToString(), "MEMO", i.ToString()),
                       BalanceType = balanceType,
                       SupNo = ini.ReadStringByFile(Km_BalanceParm.IniFileName, balanceType, ip + "SUP", ""),
                       ClassNo = ini.ReadStringByFile(Km_BalanceParm.IniFileName, balanceType, ip + "CLS", ""),
                       DeptNo = ini.ReadStringByFile(Km_BalanceParm.IniFileName, balanceType, ip + "DEPT", "")
                   };
                    // The NAME key stores the selection flag, because SetIpToIniFile writes
                    // IsChoose into NAME. "1", or a missing key (which defaults to "1"), marks the
                    // scale as chosen; anything else, such as "fruit scale", gives "0".
                    if (ini.ReadStringByFile(allIpFile, i.ToString(), "NAME", "1") == "1")
                    {
                        ipModle.IsChoose = "1";
                    }
                    else
                    {
                        ipModle.IsChoose = "0";
                    }
                    result.Add(ipModle);
                }
            }
            return result;
        }

        /// <summary>
        /// Persists the list in the format GetIpByIniFile reads back. Sections are renumbered
        /// 1..Count in list order, so any earlier numbering is replaced.
        /// </summary>
        public override void SetIpToIniFile(List<IPModle> ipLIst)
        {
            string allIpFile = Km_BalanceParm.FileDir + "\\address_all0104.ini";
            string scaleAddressFile = Km_BalanceParm.FileDir + "\\scaleaddress0104.ini";
            // An empty or null list clears both address files and stops there. File.Delete raises
            // no error when a file is absent, so repeated clears are harmless.
            if (ipLIst == null || ipLIst.Count == 0)
            {
                File.Delete(allIpFile);
                File.Delete(scaleAddressFile);
                return;
            }
            string balanceType = BalanceType.Substring(0, BalanceType.IndexOf("*"));
            StringBuilder pluStr = new StringBuilder();
            Km_IniFile iniFile = new Km_IniFile(allIpFile);
            Km_IniFile transcaleIniFile = new Km_IniFile(Km_BalanceParm.IniFileName);
            iniFile.WriteString("CONFIG", "THREADNUM", ipLIst.Count.ToString());
            for (int i = 0; i < ipLIst.Count; i++)
            {
                IPModle modle = ipLIst[i];
                iniFile.WriteString((i + 1).ToString(), "IP", modle.IPAddress);
                iniFile.WriteString((i + 1).ToString(), "PORT", modle.Port);
                // IsChoose goes into NAME rather than the scale name, which is what lets
                // GetIpByIniFile restore the selection flag.
                iniFile.WriteString((i + 1).ToString(), "NAME", modle.IsChoose);
                iniFile.WriteString((i + 1).ToString(), "MEMO", modle.Memo);

                transcaleIniFile.WriteString(balanceType, modle.IPAddress + "SUP", modle.SupNo);
                transcaleIniFile.WriteString(balanceType, modle.IPAddress + "CLS", modle.ClassNo);
                // Memo is also stored per IP here under the lowercase key "memo". GetIpByIniFile
                // reads MEMO from the address file instead.
                transcaleIniFile.WriteString(balanceType, modle.IPAddress + "memo", modle.Memo);
                transcaleIniFile.WriteString(balanceType, modle.IPAddress + "DEPT", modle.DeptNo);
                // Only chosen scales get a line in Transscale0104.ini, formatted "<section
                // number>:<PLU file name>". For example, choosing the second of three scales
                // writes "2:plu.dat" when PLUFileName is "plu.dat".
                if (modle.IsChoose == "1")
                {
                    pluStr.Append((i + 1).ToString() + ":" + Km_BalanceParm.PLUFileName + "\r\n");
                }
            }
            // The freshly written address file is copied to scaleaddress0104.ini and then to the
            // unsuffixed scaleaddress.ini and address_all.ini. Each copy overwrites an existing
            // file.
            File.Copy(allIpFile, scaleAddressFile, true);
            if (File.Exists(scaleAddressFile))
            {
                File.Copy(scaleAddressFile, Km_BalanceParm.FileDir + "\\scaleaddress.ini", true);
            }
            if (File.Exists(allIpFile))
            {
                File.Copy(allIpFile, Km_BalanceParm.FileDir + "\\address_all.ini", true);
            }

            // FileMode.Create truncates any earlier Transscale0104.ini, so the file holds only the
            // lines built in this call.
            StreamWriter inifile = new StreamWriter(new FileStream(Km_BalanceParm.FileDir + "\\Transscale0104.ini", FileMode.Create, FileAccess.ReadWrite));
            inifile.Write(pluStr.ToString());
            inifile.Flush();
            inifile.Close();
            // Transscale.ini is refreshed only if it already exists. This method never creates it;
            // Balance_Trans writes it directly.
            if (File.Exists(Km_BalanceParm.FileDir + "\\Transscale.ini"))
            {
                File.Copy(Km_BalanceParm.FileDir + "\\Transscale0104.ini", Km_BalanceParm.FileDir + "\\Transscale.ini",true);
            }

        }

        /// <summary>
        /// Returns -1 when the DLL is missing or no addresses are selected, and 1 otherwise. Ping
        /// failures are only reported through BalanceResult.
        /// </summary>
        public override int Balance_Trans(DataTable dt)
        {
            BalanceResult = new RespBalanceResult();
            if (!File.Exists(Km_BalanceParm.FileDir + "\\Transfereth.dll"))
            {
                Messages = "[" + BalanceType.Substring(0, BalanceType.IndexOf('*')) + "]缺少动态库文件" + Km_BalanceParm.FileDir + "\\Transfereth.dll";
                ErrCollention(Messages);
                BalanceResult.Message = Messages;
                BalanceResult.Status = -1;
                ListBalanceResult(BalanceResult);
                return -1;
            }
            Km_IniFile iniFile = new Km_IniFile(Km_BalanceParm.IniFileName);
            // "1" sends each scale its own filtered item set with one DLL call per scale. "0"
            // exports everything once and sends to all chosen scales in one DLL call. With any
            // other value, the loop below builds the strings but no file is written and no
            // transfer happens.
            string tld_balancebyitemcls = iniFile.ReadString("app_env", "tld_balancebyitemcls", "0");
            DataTable pluTable = new DataTable();
            pluTable = dt.Clone();
            string configHeader = "";
            StringBuilder ipStr = new StringBuilder();
            StringBuilder pluStr = new StringBuilder();
            List<IPModle> ipAddress = Km_BalanceParm.ListIPAddress;
            List<IPModle> ipAddressResult = new List<IPModle>();
            if (ipAddress == null || ipAddress.Count == 0)
            {
                Messages = "托利多bPlus:未选择传秤IP信息!";
                ErrCollention(Messages);
                BalanceResult.Message = Messages;
                BalanceResult.Status = -1;
                ListBalanceResult(BalanceResult);
                return -1;
            }
            // Saving first means the address and Transscale files on disk reflect the current
            // selection before any transfer starts.
            SetIpToIniFile(ipAddress);//将IP活跃信息保存，传称前先保存一次
            for (int i = 0; i < ipAddress.Count; i++)
            {
                if (ipAddress[i].IsChoose != "1")
                    continue;
                // Only entries whose type starts with "0104" are sent. Substring(0, 4) requires
                // BalanceType on each entry to have at least four characters.
                if (ipAddress[i].BalanceType.Substring(0, 4) != "0104")
                    continue;
                // Up to ten pings, 50 ms apart, so an unreachable scale costs about half a second
                // before the failure message. After that message the address is still added to
                // ipAddressResult and processed below.
                for (int j = 0; j < 10; j++)
                {
                    if (PingIp(ipAddress[i].IPAddress))
                    {
                        break;
                    }
                    if (j == 9)//最后一次都失败了，才真正判定为失败
                    {
                        Messages = "托利多bPlus:IP[" + ipAddress[i].IPAddress + "]连接失败!";
                        ErrCollention(Messages);
                        BalanceResult.Message = Messages;
                        BalanceResult.Status = -1;
                        ListBalanceResult(BalanceResult);
                    }
                    Thread.Sleep(50);
                }
                ipAddressResult.Add(ipAddress[i]);


                if (tld_balancebyitemcls == "1")
                {
                        // GetFilterRows selects the rows for this scale. Of those, only rows with
                        // auto_flag "1" are copied into pluTable, which is cleared first so
                        // earlier scales' rows don't carry over.
                        DataRow[] filterRows = GetFilterRows(dt, ipAddress[i]);
                        pluTable.Clear();
                        foreach (DataRow dr in filterRows)
                        {
                            if (dr["auto_flag"].ToString() == "1")
                            {
                                pluTable.ImportRow(dr);
                            }
                        }
                        Balance_Exp(pluTable);
                        pluStr = new StringBuilder();
                        ipStr = new StringBuilder();
                        // Each per-scale file set declares THREADNUM=1 with a single section
                        // keeping the scale's list position (i + 1). The following Writefile calls
                        // replace the previous scale's files before the next DLL call.
                        configHeader = "\r\n[CONFIG]\r\nTHREADNUM=1\r\n\r\n";
                        ipStr.Append(configHeader + "\r\n[" + (i + 1).ToString() + "]\r\nIP=" + ipAddress[i].IPAddress + "\r\nPORT=" + ipAddress[i].Port + "\r\nNAME=" + ipAddress[i].IsChoose + "\r\n");
                        pluStr.Append((i + 1).ToString() + ":" + Km_BalanceParm.PLUFileName + "\r\n");
                        Writefile(Km_BalanceParm.FileDir + "\\address_all.ini", ipStr.ToString());
                        Writefile(Km_BalanceParm.FileDir + "\\Transscale.ini", pluStr.ToString());
                        long retn = Transfer_Ethernet(Km_BalanceParm.FileDir + "\\Transscale.ini");
                        // One-second pause after each transfer before moving to the next scale.
                        Thread.Sleep(1000);
                }
                else
                {
                    // The same full table is re-exported on every iteration, so the PLU file ends
                    // up identical no matter how many scales are chosen.
                    Balance_Exp(dt);//先导出商品文件plu.dat  
                    ipStr.Append("\r\n["+(i+1).ToString() +"]\r\nIP=" + ipAddress[i].IPAddress + "\r\nPORT=" + ipAddress[i].Port + "\r\nNAME=" + ipAddress[i].IsChoose + "\r\n");
                    pluStr.Append((i + 1).ToString() + ":" + Km_BalanceParm.PLUFileName + "\r\n");
                }
            }
            if (tld_balancebyitemcls == "0")
            {
					// The combined address and Transscale files are written and sent only if at
					// least one scale passed the filters. Otherwise Transfer_Ethernet is not
					// called, yet the method still reports success.
					if (ipAddressResult.Count > 0)
					{
						Writefile(Km_BalanceParm.FileDir + "\\address_all.ini", ipStr.ToString());
						Writefile(Km_BalanceParm.FileDir + "\\Transscale.ini", pluStr.ToString());
						long retn = Transfer_Ethernet(Km_BalanceParm.FileDir + "\\Transscale.ini");
						Thread.Sleep(1000);
					}
            }
            Messages = "传称完成！";
            ErrCollention(Messages);
            BalanceResult.Message = Messages;
            BalanceResult.Status = 1;
            ListBalanceResult(BalanceResult);
            return 1;
        }

        /// <summary>
        /// Writes every row of dt through ItemtoStr, one line per item, to
        /// Km_BalanceParm.PLUFileName, optionally split into one file per supplier. It returns true
        /// on every path.
        /// </summary>
        public override bool Balance_Exp(DataTable dt, IPModle mode = null)
        {
            StringBuilder sb = new StringBuilder();            
            if (Km_BalanceParm.FileBySup == "1")
            {
                // The split prompt appears only when AutoTrans, DWT_Trans and GD_Trans are all not
                // "1". In automated modes, Cancel is assumed and a single file is written.
                DialogResult diaresult = (Km_BalanceParm.AutoTrans != "1" && Km_BalanceParm.DWT_Trans != "1" && Km_BalanceParm.GD_Trans != "1") ? MessageBox.Show("直传秤不应按供应商分文件，是否强制分文件？", "提示信息", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) : DialogResult.Cancel;
                if (Km_BalanceParm.AutoTrans != "1" && diaresult == DialogResult.OK && Km_BalanceParm.DWT_Trans != "1" && Km_BalanceParm.GD_Trans != "1")
                {
                    string supno = "";
                    string supno1;
                    string fileName = "";
                    // The base name is the part before the dot, e.g. "plu.dat" gives "plu", so the
                    // supplier files become "plu<sup_no>.dat".
                    string filename1 = Km_BalanceParm.PLUFileName.Substring(0, Km_BalanceParm.PLUFileName.LastIndexOf("."));
                    // Extension part including the dot, e.g. ".dat". PLUFileName must contain a
                    // dot, or LastIndexOf returns -1 and Substring throws.
                    string filename2 = Km_BalanceParm.PLUFileName.Substring(Km_BalanceParm.PLUFileName.LastIndexOf("."), Km_BalanceParm.PLUFileName.Length - Km_BalanceParm.PLUFileName.LastIndexOf("."));
                    int txtCount = 1;
                    // Sorting by sup_no groups each supplier's rows together. A file is flushed
                    // whenever the supplier changes. For example, sup_no values A, A, B give
                    // pluA.dat with two lines and pluB.dat with one, and txtCount ends at 2.
                    foreach (DataRow dr in dt.Select("1=1", "sup_no, item_subno"))
                    {
                        supno1 = dr["sup_no"].ToString();
                        if (supno1 != supno && sb.Length > 0)
                        {
                            fileName = filename1 + supno + filename2;
                            Writefile(fileName, sb.ToString());
                            sb = new StringBuilder();
                            txtCount++;
                        }
                        supno = supno1;
                        sb.AppendLine(ItemtoStr(dr));
                    }
                    // The last supplier's rows are written after the loop. With an empty table,
                    // this writes an empty file named with an empty supplier, i.e. the plain PLU
                    // file name.
                    fileName = filename1 + supno + filename2;
                    Writefile(fileName, sb.ToString());
                    Messages = "已经成功导出商品文件到" + filename1 + "[" + txtCount + "个供应商]" + filename2 + "文件";
                    ErrCollention(Messages);
                }
                else
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        sb.AppendLine(ItemtoStr(dr));
                    }
                    Writefile(Km_BalanceParm.PLUFileName, sb.ToString());
                }
            }
            else
            {
                foreach (DataRow dr in dt.Rows)
                {
                    sb.AppendLine(ItemtoStr(dr));
                }
                Writefile(Km_BalanceParm.PLUFileName, sb.ToString());

            }
            return true;
        }//结束导出商品文件plu.dat

        /// <summary>
        /// Builds one comma-separated PLU record, ending with a trailing comma. Its fixed field
        /// order is id, sub-code, 0, price, 0, 0, label id, valid days, 0, tare, item type, two
        /// barcode flags, name, short name, unit code.
        /// </summary>
        public string ItemtoStr(DataRow item)
        {

            StringBuilder sb = new StringBuilder();
            sb.Append(item["id"].ToString() + ",");//商品编号

            sb.Append(item["item_subno"].ToString() + ",");//商品小代码

            sb.Append("0,");

            string price;
            string labelid = "0";
            //价格
            if (item["spec_price"] != null && Km_ConverHelper.ToDecimal(item["spec_price"]) != 0 && Km_BalanceParm.SpecPrice == "1")
            {
                price = Math.Round(Km_ConverHelper.ToDecimal(item["spec_price"]), 2).ToString();
            }
            else
            {
                price = Math.Round(Km_ConverHelper.ToDecimal(item["sale_price"]), 2).ToString();
            }

            sb.Append(price + ",");//商品单价

            sb.Append("0,");

            sb.Append("0,");
            // label_id is optional in the source table. Without that column, the label field is
            // "0".
            if(item.Table.Columns.Contains("label_id"))
                labelid = item["label_id"].ToString();//标签编号
            sb.Append(labelid + ",");//标签编号

            sb.Append(item["valid_days"].ToString() + ",");//保鲜天数

            sb.Append("0,");

            //皮重
            if (item["tare"].ToString() != "")
            {
                // Tare is always written with three decimals, e.g. 0.5 becomes "0.500". An empty
                // tare becomes "0".
                sb.Append(Km_ConverHelper.ToDecimal(item["tare"]).ToString("#0.000") + ",");//皮重
            }
            else
            {
                sb.Append("0,");//皮重
            }
            // 商品类型
            if (item["weighing"].ToString() == "1")
            {
                sb.Append("0,");
            }
            else
            {
                sb.Append("1,");
            }
            //条码类型
            if (Km_BalanceParm.BalancePrc == "1")
            {
                sb.Append("1,");
                sb.Append("1,");
            }
            else
            {
                sb.Append("0,");
                sb.Append("0,");
            }

            //商品中文名称
            string itemname;
            if (Km_BalanceParm.FullName == "1")
            {
                itemname = item["item_name"].ToString();
            }
            else
            {
                itemname = item["item_subname"].ToString();
            }
            // The main name is cut to 36 characters and the short name to 20, e.g. a 40-character
            // name keeps its first 36.
            if (itemname.Length > 36)
                itemname = itemname.Substring(0, 36);

            sb.Append(itemname + ",");

            //商品英文名称//用拼音简码
            itemname = item["item_subname"].ToString();
            if (itemname.Length > 20)
                itemname = itemname.Substring(0, 20);
            sb.Append(itemname + ",");

           
            string unit = item["unit"].ToString();

            
            if (unit == "")
            {
                unit = "0";
            }

           
             // The final unit code depends only on unit_no. 斤, 500g, 500G, G and 克 give "7", and
             // any other value gives "4".
             if (item["unit_no"].ToString() == "斤" || item["unit_no"].ToString() == "500g" ||item["unit_no"].ToString() == "500G" ||item["unit_no"].ToString() == "G" || item["unit_no"].ToString() == "克")
            {
                    unit = "7";
            }
               
            else
                unit = "4";

            sb.Append(unit + ",");//商品单位标识

            return sb.ToString();

        }
    }
}
