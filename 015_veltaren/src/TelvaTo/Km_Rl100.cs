/*
 * Exports item rows as comma-separated PLU lines and sends them to networked scales through the
 * native Transfer_Ethernet call. GetIpByIniFile and SetIpToIniFile load and save the scale list in
 * address_all0102.ini and copy it to the shared scaleaddress.ini, address_all.ini and
 * Transscale.ini files. Balance_Trans saves the list, pings each chosen scale and exports the rows
 * for each scale that answers. It then rewrites address_all.ini and Transscale.ini and makes a
 * single transfer call. Balance_Trans passes the scale number to Balance_Exp in the field m, and
 * Balance_Exp passes back the file it wrote in plufile.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using veltaren.Model;
using System.Windows.Forms;

namespace veltaren.TelvaTo
{
    public class Km_Rl100 : VeltaRenlass
    {
        /// <summary>
        /// The text before '*' ("0102:托利多RL00") is the type key stored on each IPModle, and
        /// Balance_Trans selects scales by exactly this key.
        /// </summary>
        public static string BalanceType = "0102:托利多RL00*Km_Rl100"; //类型
        #region 初始化配置文件
        /// <summary>
        /// 设置项目的默认IP文件,All IP文件，默认单品文件，默认Memo说明
        /// </summary>
        public override void IniDefaultStr()
        {
            // GetIpByIniFile checks File.Exists(DefaultIpFile) before it reads anything, so it
            // returns an empty list until this method has set the path.
            DefaultIpFile = Km_BalanceParm.FileDir + "\\address_all0102.ini";
            AllIpFile = "";
            DefaultPlu = "";
            DefaultMemo = "本款秤支持直接传秤，配置文件 " + DefaultIpFile;
            DefaultNotes = "确保程序目录下存在Transfereth.dll，设置正确的IP地址即可。";
        }
        #endregion

        #region 初始化IP配置文件

        /// <summary>
        /// 获取该秤在进销存目录下address_all.ini配置文件的信息
        /// </summary>
        /// <returns></returns>
        public override List<IPModle> GetIpByIniFile()
        {
            string ipDir = Km_BalanceParm.FileDir + @"\address_all0102.ini";
            Km_IniFile iniFile = new Km_IniFile();

            List<IPModle> listIp = new List<IPModle>();

            // A missing file is seeded with three sample scales and THREADNUM=3, so the first load
            // always shows entries the user can edit.
            if (!File.Exists(ipDir))
            {
                iniFile.WriteStringByFile(ipDir, "CONFIG", "THREADNUM", "3");
                iniFile.WriteStringByFile(ipDir, "1", "IP", "172.30.0.100");
                iniFile.WriteStringByFile(ipDir, "1", "PORT", "3001");
                iniFile.WriteStringByFile(ipDir, "1", "NAME", "1");
                iniFile.WriteStringByFile(ipDir, "1", "MEMO", "fruit scale");

                iniFile.WriteStringByFile(ipDir, "2", "IP", "172.30.2.26");
                iniFile.WriteStringByFile(ipDir, "2", "PORT", "3001");
                iniFile.WriteStringByFile(ipDir, "2", "NAME", "1");
                iniFile.WriteStringByFile(ipDir, "2", "MEMO", "sea food");

                iniFile.WriteStringByFile(ipDir, "3", "IP", "172.30.3.100");
                iniFile.WriteStringByFile(ipDir, "3", "PORT", "3001");
                iniFile.WriteStringByFile(ipDir, "3", "NAME", "1");
                iniFile.WriteStringByFile(ipDir, "3", "MEMO", "corn scale");
            }

            if (File.Exists(DefaultIpFile))
            {
                // Sections "1" to THREADNUM are read in order, and a section with an empty IP is
                // skipped, so the list can be shorter than the count.
                int number = Km_ConverHelper.ToInt(iniFile.ReadStringByFile(ipDir, "CONFIG", "THREADNUM", "0"));
                for (int i = 1; i <= number; i++)
                {
                    string ip = iniFile.ReadStringByFile(ipDir, i.ToString(), "IP", "");
                    if (ip != "")
                    {
                        // BalanceType holds only the key before '*', which lets Balance_Trans
                        // match this entry.
                        var modle = new IPModle()
                        {
                            IPAddress = ip,
                            Port = iniFile.ReadStringByFile(DefaultIpFile, i.ToString(), "PORT", i.ToString()),
                            BalanceName = iniFile.ReadStringByFile(DefaultIpFile, i.ToString(), "Name", i.ToString()),
                            Memo = iniFile.ReadStringByFile(DefaultIpFile, i.ToString(), "MEMO", i.ToString()),
                            BalanceType = BalanceType.Substring(0, BalanceType.IndexOf("*"))
                        };
                        // The NAME key is stored as the selection flag. "1" or a missing key marks
                        // the scale as chosen, and any other value leaves it unchosen.
                        if (iniFile.ReadStringByFile(ipDir, i.ToString(), "NAME", "1") == "1")
                        {
                            modle.IsChoose = "1";
                        }
                        else
                        {
                            modle.IsChoose = "0";
                        }

                        GetIPMemo(modle);
                        listIp.Add(modle);
                    }
                }
            }
            return listIp;
        }

        /// <summary>
        /// 将该秤在进销存目录下address_all.ini配置文件的信息写入进销存ini配置文件
        /// </summary>
        /// <param name="ipLIst"></param>
        public override void SetIpToIniFile(List<IPModle> ipLIst)
        {
            string ipDir = Km_BalanceParm.FileDir + @"\address_all0102.ini";
            string ipDir2 = Km_BalanceParm.FileDir + @"\scaleaddress0102.ini";

            // A null or empty list removes both configuration files, and File.Delete does not fail
            // when a file is already missing.
            if (ipLIst == null || ipLIst.Count == 0)
            {
                File.Delete(ipDir);
                File.Delete(ipDir2);
                return;
            }

            StringBuilder strPlu = new StringBuilder();

            var iniAddress = new Km_IniFile(ipDir);
            var iniBalance = new Km_IniFile(Km_BalanceParm.IniFileName);

            // Sections are numbered 1..Count by list position, and THREADNUM counts every entry,
            // chosen or not.
            iniAddress.WriteString("CONFIG", "THREADNUM", ipLIst.Count.ToString());
            for (int k = 0; k < ipLIst.Count; k++)
            {
                IPModle mode = ipLIst[k];
                iniAddress.WriteString((k + 1).ToString(), "IP", mode.IPAddress);
                iniAddress.WriteString((k + 1).ToString(), "PORT", mode.Port);
                iniAddress.WriteString((k + 1).ToString(), "NAME", mode.IsChoose);
                iniAddress.WriteString((k + 1).ToString(), "MEMO", mode.Memo);
                SetIPMemo(mode);

                // Only chosen scales get a transfer line. For example, if entries 1 and 3 are
                // chosen and PLUFileName is "plu.txt", the result is "1:plu.txt\r\n3:plu.txt\r\n".
                if (mode.IsChoose == "1")
                {
                    strPlu.Append((k + 1).ToString() + ":" + Km_BalanceParm.PLUFileName);
                    strPlu.Append("\r\n");
                }
            }
            // The per-type file is copied to scaleaddress0102.ini and from there to the shared
            // scaleaddress.ini and address_all.ini. Each copy overwrites the target.
            File.Copy(ipDir, ipDir2, true);
            if (File.Exists(ipDir2))
            {
                File.Copy(ipDir2, Km_BalanceParm.FileDir + @"\scaleaddress.ini", true);
            }
            if (File.Exists(ipDir))
            {
                File.Copy(ipDir, Km_BalanceParm.FileDir + @"\address_all.ini", true);
            }
            // FileMode.Create truncates any earlier Transscale0102.ini. That file is copied over
            // Transscale.ini only when Transscale.ini already exists.
            Stream stream = new FileStream(Km_BalanceParm.FileDir + @"\Transscale0102.ini", System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);
            StreamWriter streamWriter = new StreamWriter(stream);
            streamWriter.Write(strPlu.ToString());
            streamWriter.Flush();
            streamWriter.Close();
            if (File.Exists(Km_BalanceParm.FileDir + @"\Transscale.ini"))
            {
                File.Copy(Km_BalanceParm.FileDir + @"\Transscale0102.ini", Km_BalanceParm.FileDir + @"\Transscale.ini", true);
            }
        }
        #endregion

        /// <summary>
        /// 直传秤传输数据，分URU 直接写商品文件
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public override int Balance_Trans(DataTable dt)
        {
            // When the setting is "1", each scale gets its own filtered export. Any other value
            // exports the whole table for every scale.
            var iniFile = new Km_IniFile(Km_BalanceParm.IniFileName);
            string tld_balancebyitemcls = iniFile.ReadString("app_env", "tld_balancebyitemcls", "0");
            DataTable dtExp = new DataTable();
            dtExp = dt.Clone();

            string headStr = "";

            var strAddress = new StringBuilder();
            var strPlu = new StringBuilder();
            // Scales of other types share ListIPAddress, so they are filtered out by the exact
            // type key written by GetIpByIniFile.
            var listAdrIp = Km_BalanceParm.ListIPAddress.Where(p => p.BalanceType == "0102:托利多RL00").ToList();
            BalanceResult = new RespBalanceResult();
            if (listAdrIp != null && listAdrIp.Count > 0)
            {
                // The configuration files are refreshed before any transfer. When at least one
                // scale answers, address_all.ini and Transscale.ini are written again after the
                // loop.
                SetIpToIniFile(listAdrIp);
            }
            List<IPModle> listIsCheckIp = new List<IPModle>();
            for (int k = 0; k < listAdrIp.Count; k++)
            {
                if (listAdrIp[k].IsChoose != "1")
                {
                    continue;
                }
                // Ip and Port are overwritten for each chosen scale, so the final success result
                // carries the last chosen scale's address.
                BalanceResult.Ip = listAdrIp[k].IPAddress;
                BalanceResult.Port = listAdrIp[k].Port;
                // An unreachable scale is logged with status -1 and kept out of listIsCheckIp. It
                // gets no section in the rebuilt files.
                if (!PingIp(listAdrIp[k].IPAddress))
                {
                    Messages = "连接秤" + listAdrIp[k].IPAddress + "失败!";
                    ErrCollention(Messages);
                    BalanceResult.Message = Messages;
                    BalanceResult.Status = -1;
                    ListBalanceResult(BalanceResult);
                    continue;
                }

                listIsCheckIp.Add(listAdrIp[k]);
                // Clearing m and plufile keeps the previous scale's output file from being reused
                // for this one.
                m = ""; plufile = "";
                if (tld_balancebyitemcls == "1")
                {
                    // dtExp reuses the schema cloned at the start. It is cleared for each scale
                    // and receives only the rows GetFilterRows returns for this scale that also
                    // have auto_flag "1".
                    DataRow[] rows = GetFilterRows(dt, listAdrIp[k]);
                    dtExp.Clear();
                    foreach (var row in rows)
                    {
                        if (row["auto_flag"].ToString() == "1")
                        {
                            dtExp.ImportRow(row);
                        }
                    }
                    // With m set, Balance_Exp writes a file for this scale only. For example, k=1
                    // gives m="2" and the file "c:\output2.txt", which is recorded in plufile.
                    m = (k + 1).ToString();
                    Balance_Exp(dtExp);
                    m = "";


                    if (strAddress.Length == 0)
                    {
                        headStr = "[CONFIG]\r\nTHREADNUM=" + listAdrIp.Count + "\r\n\r\n";
                    }
                    // headStr is cleared once written, so in this branch the [CONFIG] header
                    // appears only before the first section.
                    strAddress.Append(headStr + "\r\n[" + (k + 1) + "]\r\nIP=" + listAdrIp[k].IPAddress + "\r\nPORT=" + listAdrIp[k].Port
                            + "\r\nNAME=" + listAdrIp[k].IsChoose + "\r\n");
                    headStr = "";
                    // Balance_Exp sets plufile only outside the FileBySup path. Otherwise the line
                    // falls back to PLUFileName, e.g. "2:c:\output2.txt" or "2:plu.txt".
                    if (plufile != "")
                    { strPlu.Append((k + 1) + ":" + plufile + "\r\n"); }
                    else
                    {
                        strPlu.Append((k + 1) + ":" + Km_BalanceParm.PLUFileName + "\r\n");
                    }
                }
                else
                {
                    // The full table is written to the same PLUFileName again for each scale that
                    // answers.
                    Balance_Exp(dt);

                    if (k == 0)
                    {
                        headStr = "[CONFIG]\r\nTHREADNUM=" + listAdrIp.Count + "\r\n\r\n";
                    }
                    strAddress.Append("\r\n[" + (k + 1) + "]\r\nIP=" + listAdrIp[k].IPAddress + "\r\nPORT=" + listAdrIp[k].Port
                              + "\r\nNAME=" + listAdrIp[k].IsChoose + "\r\n");
                    strPlu.Append((k + 1) + ":" + Km_BalanceParm.PLUFileName + "\r\n");

                }
            }

            // 传输文件
            if (listIsCheckIp.Count > 0)
            {
                // A single Transfer_Ethernet call covers every scale listed in Transscale.ini. The
                // one-second pause follows the call before the result is reported.
                Writefile(Km_BalanceParm.FileDir + @"\address_all.ini", strAddress.ToString());
                Writefile(Km_BalanceParm.FileDir + @"\Transscale.ini", strPlu.ToString());
                Transfer_Ethernet(Km_BalanceParm.FileDir + @"\Transscale.ini");
                Thread.Sleep(1000);
            }
            // Success is reported only when at least one scale was sent the data.
            if (listIsCheckIp.Count == 0)
            {
                return -1;
            }
            Messages = "传称完成！";

            ErrCollention(Messages);
            BalanceResult.Message = Messages;
            BalanceResult.Status = 1;
            ListBalanceResult(BalanceResult);
            return 1;
        }

        #region 导出数据
        /// <summary>
        /// Native export from Transfereth.dll. It takes the path of the Transscale list, passed as
        /// an ANSI string with the stdcall convention.
        /// </summary>
        [DllImport(@"Transfereth.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern long Transfer_Ethernet(String szTrfout);

        /// <summary>
        /// 导出数据
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="mode">导出模式可以为null</param>
        /// <returns></returns>
        public override bool Balance_Exp(DataTable dt, IPModle mode = null)
        {
            StringBuilder strPlu = new StringBuilder();
            if (Km_BalanceParm.FileBySup == "1")
            {
                // The dialog appears on every call when FileBySup is "1" outside the automatic,
                // DWT and GD transfer modes, including once per scale during a manual transfer.
                DialogResult dr = (Km_BalanceParm.AutoTrans != "1" && Km_BalanceParm.DWT_Trans != "1" && Km_BalanceParm.GD_Trans != "1") ? MessageBox.Show("直传秤不应按供应商分文件，是否强制分文件？", "提示信息", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) : DialogResult.Cancel;
                // The split runs only in manual mode and only after the user confirms. Button2
                // (Cancel) is the default, and dr is already Cancel in automatic, DWT or GD mode.
                if (Km_BalanceParm.AutoTrans != "1" && dr == DialogResult.OK && Km_BalanceParm.DWT_Trans != "1" && Km_BalanceParm.GD_Trans != "1")
                {
                    string c_supno = "";
                    string supno = "";
                    string plukeyname = "";
                    // "plu1.txt" gives filename "plu1" and type ".txt".
                    string filename = Km_BalanceParm.PLUFileName.Substring(0, Km_BalanceParm.PLUFileName.LastIndexOf("."));
                    string type = Km_BalanceParm.PLUFileName.Substring(Km_BalanceParm.PLUFileName.LastIndexOf("."),
                        Km_BalanceParm.PLUFileName.Length - Km_BalanceParm.PLUFileName.LastIndexOf("."));
                    // sups starts at 1 for the first supplier and goes up by one each time a
                    // supplier's buffer is flushed.
                    int sups = 1;
                    // Rows sorted by sup_no keep each supplier together. For example, suppliers A,
                    // A, B with "plu1.txt" write two lines to "plu1A.txt" and then one line to
                    // "plu1B.txt", which gives sups=2.
                    foreach (DataRow item in dt.Select("1=1", "sup_no, item_subno"))
                    {
                        supno = item["sup_no"].ToString();
                        if (supno != c_supno && strPlu.Length > 0)
                        {
                            plukeyname = filename + c_supno + type;
                            Writefile(plukeyname, strPlu.ToString());
                            strPlu = new StringBuilder();
                            sups++;
                        }
                        c_supno = supno;
                        strPlu.AppendLine(ItemtoStr(item));
                    }
                    // The last supplier's buffer is flushed here. An empty table still writes an
                    // empty "plu1.txt" and reports one supplier.
                    plukeyname = filename + c_supno + type;
                    Writefile(plukeyname, strPlu.ToString());
                    Messages = "已经成功导出商品文件到" + filename + "[" + sups + "个供应商]" + type + "文件";

                    ErrCollention(Messages);
                }
                else
                {
                    foreach (DataRow item in dt.Rows)
                    {
                        strPlu.AppendLine(ItemtoStr(item));
                    }
                    Writefile(Km_BalanceParm.PLUFileName, strPlu.ToString());
                }
            }
            else
            {
                foreach (DataRow item in dt.Rows)
                {
                    strPlu.AppendLine(ItemtoStr(item));
                }
                // When Balance_Trans has set m, the rows go to "c:\output" + m + ".txt", and that
                // path is recorded in plufile for the caller's transfer list.
                if (m != "")
                {
                    plufile = "c:\\output" + m + ".txt";
                    Writefile(plufile, strPlu.ToString());
                }
                else
                {
                    Writefile(Km_BalanceParm.PLUFileName, strPlu.ToString());
                }
            }

            return true;
        }
        /// <summary>
        /// m and plufile are instance state shared by Balance_Trans and Balance_Exp. Balance_Trans
        /// sets m before the call and reads plufile after it.
        /// </summary>
        public string m = ""; public string plufile = "";

        /// <summary>
        /// 将数据库中查询出来的单行DataRow，转换为字符串写入商品文件
        /// 0102类型秤，需要多写redpkg,tareunit
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public string ItemtoStr(DataRow item)
        {
            // Builds 15 comma-terminated fields: id, item_subno, 0, price, three 0s, valid_days,
            // 0, tare, weight unit, two print flags, name and short name.
            StringBuilder strRow = new StringBuilder();
            strRow.Append(item["id"].ToString() + ",");
            strRow.Append(item["item_subno"].ToString() + ",");
            strRow.Append("0,");

            string price;
            if (item["spec_price"] != null && Km_ConverHelper.ToDecimal(item["spec_price"]) != 0 && Km_BalanceParm.SpecPrice == "1")
            {
                // Math.Round on a decimal rounds midpoints to even, so 12.345 becomes "12.34" and
                // 12.355 becomes "12.36".
                price = Math.Round(Km_ConverHelper.ToDecimal(item["spec_price"]), 2).ToString();
            }
            else
            {
                price = Math.Round(Km_ConverHelper.ToDecimal(item["sale_price"]), 2).ToString();
            }
            strRow.Append(price + ",");
            strRow.Append("0,");
            strRow.Append("0,");
            strRow.Append("0,");
            //保质期
            strRow.Append(item["valid_days"].ToString() + ",");
            strRow.Append("0,");
            if (item["tare"].ToString() != "")
            {
                // Tare always has three decimals, e.g. 0.5 becomes "0.500". An empty tare writes
                // "0".
                strRow.Append(Km_ConverHelper.ToDecimal(item["tare"]).ToString("#0.000") + ",");
            }
            else
            {
                strRow.Append("0,");
            }
            //0101 托利多优勤 的  weightBase  1--kg  0--g
            //0102 托利多RL00 的  weighing     0--kg  1--g
            if (item["weighing"].ToString() == "1")
            {
                // The flag is inverted on output: weighing "1" writes 0, and any other value,
                // including empty, writes 1.
                strRow.Append("0,");
            }
            else
            {
                strRow.Append("1,");
            }
            if (Km_BalanceParm.BalancePrc == "1")
            {
                // Both print flags follow BalancePrc together: both are 1 when it is "1",
                // otherwise both are 0.
                strRow.Append("1,");
                strRow.Append("1,"); //这个字段表示打印单价 0--不打印 1--打印 
            }
            else
            {
                strRow.Append("0,");
                strRow.Append("0,");
            }
            //全名--20J15G-12 一级大闸蟹（公一两1）公12
            //简名--20160415一级大闸蟹（公一两1）公
            string item_name;
            if (Km_BalanceParm.FullName == "1")
            {
                item_name = item["item_name"].ToString();
            }
            else
            {
                item_name = item["item_subname"].ToString();
            }
            // Names over 36 characters are cut to their first 36. The short name written after
            // them is cut to 20.
            if (item_name.Length > 36)
            {
                item_name = item_name.Substring(0, 36);
            }
            strRow.Append(item_name + ",");
            string csm_subname = item["item_subname"].ToString();
            if (csm_subname.Length > 20)
            {
                csm_subname = csm_subname.Substring(0, 20);
            }
            strRow.Append(csm_subname + ",");
            return strRow.ToString();
        }
        #endregion

    }
}
