/*
 * Older transfer path for the 0101 RL00 scale type. The scale list is kept only in the
 * address_all0101.ini file named by DefaultIpFile. Balance_Trans rebuilds scaleaddress.ini and
 * Transscale.ini from the chosen scales that answer a ping, then calls the native
 * Transfer_Ethernet. In per-class mode it sends to each scale as soon as that scale's rows are
 * exported; otherwise it sends once after the loop. Balance_Exp always writes to PLUFileName, or
 * to one file per supplier after confirmation, and ItemtoStr formats each row.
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
using System.Windows.Forms;
using veltaren.Common;

namespace veltaren.TelvaTo
{
    public class Km_Rl100OLD : VeltaRenlass
    {
        /// <summary>
        /// The key before '*' is stored on each IPModle and must match the string Balance_Trans
        /// filters on.
        /// </summary>
        public static string BalanceType = "0101:托利多RL00(OLD)*Km_Rl100OLD"; //类型
        #region 初始化配置文件
        /// <summary>
        /// 设置项目的默认IP文件,All IP文件，默认单品文件，默认Memo说明
        /// </summary>
        public override void IniDefaultStr()
        {
            DefaultIpFile = Km_BalanceParm.FileDir + "\\address_all0101.ini";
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
            var iniFile = new Km_IniFile();
            List<IPModle> listIp = new List<IPModle>();
            // Every read and write goes through DefaultIpFile, so IniDefaultStr must run first. A
            // missing file is seeded with three sample scales that have no MEMO keys.
            if (!File.Exists(DefaultIpFile))
            {
                iniFile.WriteStringByFile(DefaultIpFile, "CONFIG", "THREADNUM", "3");
                iniFile.WriteStringByFile(DefaultIpFile, "1", "IP", "172.30.0.100");
                iniFile.WriteStringByFile(DefaultIpFile, "1", "PORT", "3001");
                iniFile.WriteStringByFile(DefaultIpFile, "1", "NAME", "1");

                iniFile.WriteStringByFile(DefaultIpFile, "2", "IP", "172.30.2.26");
                iniFile.WriteStringByFile(DefaultIpFile, "2", "PORT", "3001");
                iniFile.WriteStringByFile(DefaultIpFile, "2", "NAME", "1");

                iniFile.WriteStringByFile(DefaultIpFile, "3", "IP", "172.30.3.100");
                iniFile.WriteStringByFile(DefaultIpFile, "3", "PORT", "3001");
                iniFile.WriteStringByFile(DefaultIpFile, "3", "NAME", "1");
            }

            // Sections 1..THREADNUM are read, and entries with an empty IP are left out.
            int number = Km_ConverHelper.ToInt(iniFile.ReadStringByFile(DefaultIpFile, "CONFIG", "THREADNUM", "0"));
            for (int i = 1; i <= number; i++)
            {
                string ip = iniFile.ReadStringByFile(DefaultIpFile, i.ToString(), "IP", "");
                if (ip != "")
                {
                    var modle = new IPModle()
                    {
                        IPAddress = ip,
                        Port = iniFile.ReadStringByFile(DefaultIpFile, i.ToString(), "PORT", i.ToString()),
                        BalanceName = iniFile.ReadStringByFile(DefaultIpFile, i.ToString(), "Name", i.ToString()),
                        BalanceType = BalanceType.Substring(0, BalanceType.IndexOf("*")) //品牌型号
                    };
                    // NAME holds the selection flag. "1", or a missing key, marks the scale as
                    // chosen.
                    if (iniFile.ReadStringByFile(DefaultIpFile, i.ToString(), "NAME", "1") == "1")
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
            return listIp;
        }

        /// <summary>
        /// 将该秤在进销存目录下address_all.ini配置文件的信息写入进销存ini配置文件
        /// </summary>
        /// <param name="ipLIst"></param>
        public override void SetIpToIniFile(List<IPModle> ipLIst)
        {
            // An empty or null list removes the configuration file instead of writing THREADNUM=0.
            if (ipLIst == null || ipLIst.Count == 0)
            {
                File.Delete(DefaultIpFile);
                return;
            }
            var iniFile = new Km_IniFile(DefaultIpFile);
            // Sections are renumbered 1..Count in list order, and THREADNUM counts all entries.
            iniFile.WriteString("CONFIG", "THREADNUM", ipLIst.Count.ToString());
            for (int k = 0; k < ipLIst.Count; k++)
            {
                IPModle mode = ipLIst[k];
                iniFile.WriteString((k + 1).ToString(), "IP", mode.IPAddress);
                iniFile.WriteString((k + 1).ToString(), "PORT", mode.Port);
                iniFile.WriteString((k + 1).ToString(), "NAME", mode.IsChoose);
                SetIPMemo(mode);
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
            var iniFile = new Km_IniFile(Km_BalanceParm.IniFileName);
            string tld_balancebyitemcls = iniFile.ReadString("app_env", "tld_balancebyitemcls", "0");
            DataTable dtExp = new DataTable();
            dtExp = dt.Clone();

            // 0．获取该秤Ip信息集合（已选择的）
            var listIp = Km_BalanceParm.ListIPAddress.Where(p => p.IsChoose == "1" && p.BalanceType == "0101:托利多RL00(OLD)").ToList();
            // With no chosen scale, the method reports the error and returns -1 before any file is
            // touched.
            if (listIp == null || listIp.Count == 0)
            {
                Messages = "0101托利多RL00(OLD):未选择传秤IP信息!";
                ErrCollention(Messages);
                return -1;
            }

            // 1．删除之前存在的config
            string scaleaddress_ini = Km_BalanceParm.FileDir + "\\scaleaddress.ini";
            // scaleaddress.ini is recreated with MEDIA=1 and THREADNUM=0. THREADNUM is raised only
            // after at least one scale answers.
            CommonHelper.DeleteFile(scaleaddress_ini);
            var iniDwtAddress = new Km_IniFile(scaleaddress_ini);
            iniDwtAddress.WriteString("CONFIG", "MEDIA", "1");
            iniDwtAddress.WriteString("CONFIG", "THREADNUM", "0");

            // 2．文件传输
            string ini_dir = Km_BalanceParm.FileDir + "\\Transscale.ini";
            // Any old Transscale.ini is removed so that stale entries are never sent.
            CommonHelper.DeleteFile(ini_dir);
            int index = 1;
            string strPluKeyName = "";
            foreach (var ip in listIp)
            {
                // A scale that does not answer the ping is logged and skipped. It gets no section
                // and no transfer line.
                bool isCheck = PingIp(ip.IPAddress);
                if (!isCheck)
                {
                    Messages = "0101托利多RL00(OLD):IP[" + ip.IPAddress + "]连接失败!";
                    ErrCollention(Messages);
                    continue;
                }
                if (tld_balancebyitemcls == "1")
                {
                    // In per-class mode the address file is rebuilt for each scale so that it
                    // lists only this scale, as section 1 with THREADNUM=1.
                    CommonHelper.DeleteFile(scaleaddress_ini);
                    iniDwtAddress.WriteString("CONFIG", "MEDIA", "1");
                    iniDwtAddress.WriteString("CONFIG", "THREADNUM", "1");
                    iniDwtAddress.WriteString("1", "IP", ip.IPAddress);
                    iniDwtAddress.WriteString("1", "PORT", ip.Port);
                    iniDwtAddress.WriteString("1", "NAME", ip.IsChoose);
                    // The transfer list names one target only, "1:" plus PLUFileName, matching the
                    // single section above.
                    strPluKeyName = "1" + ":" + Km_BalanceParm.PLUFileName + "\r\n";
                    Writefile(ini_dir, strPluKeyName);
                    // Only this scale's filtered rows that have auto_flag "1" are exported. dtExp
                    // is emptied first because it is reused for every scale.
                    DataRow[] rows = GetFilterRows(dt, ip);
                    dtExp.Clear();
                    foreach (var row in rows)
                    {
                        if (row["auto_flag"].ToString() == "1")
                        {
                            dtExp.ImportRow(row);
                        }
                    }
                    Balance_Exp(dtExp);
                    // The transfer runs for each scale as soon as its rows are written, followed
                    // by a one-second pause before the next scale.
                    Transfer_Ethernet(ini_dir);
                    Messages = "秤IP:" + ip.IPAddress + "传秤完成";
                    ErrCollention(Messages);
                    Thread.Sleep(1000);
                    continue;
                }
                // Batch sections are numbered by index, which counts only scales that answered.
                // For example, if three are chosen and the second fails, sections 1 and 2 hold the
                // first and third.
                iniDwtAddress.WriteString(index.ToString(), "IP", ip.IPAddress);
                iniDwtAddress.WriteString(index.ToString(), "PORT", ip.Port);
                iniDwtAddress.WriteString(index.ToString(), "NAME", ip.IsChoose);
                strPluKeyName = strPluKeyName + index.ToString() + ":" + Km_BalanceParm.PLUFileName + "\r\n";
                // The full table is written to PLUFileName again for every scale that answers.
                Balance_Exp(dt);
                index++;
            }
            // The batch transfer runs only when the setting is exactly "0" and at least one scale
            // answered. It sets THREADNUM to the number of sections, sends once and waits three
            // seconds.
            if (tld_balancebyitemcls == "0" && index > 1)
            {
                iniDwtAddress.WriteString("CONFIG", "THREADNUM", (index - 1).ToString());
                Writefile(ini_dir, strPluKeyName);
                Transfer_Ethernet(ini_dir);
                Thread.Sleep(3000);
            }
            // Success is reported even when every ping failed.
            Messages = "传称完成！";
            ErrCollention(Messages);
            return 1;
        }

        #region 导出数据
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
                // The question is shown only in manual mode. In automatic, DWT or GD mode, dr is
                // Cancel, so the table is written as one file.
                DialogResult dr = (Km_BalanceParm.AutoTrans != "1" && Km_BalanceParm.DWT_Trans != "1" && Km_BalanceParm.GD_Trans != "1")
                    ? MessageBox.Show("直传秤不应按供应商分文件，是否强制分文件？", "提示信息", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2)
                    : DialogResult.Cancel;
                if (Km_BalanceParm.AutoTrans != "1" && dr == DialogResult.OK && Km_BalanceParm.DWT_Trans != "1" && Km_BalanceParm.GD_Trans != "1")
                {
                    string c_supno = "";
                    string supno = "";
                    string plukeyname = "";
                    // "plu1.txt" gives filename "plu1".
                    string filename = Km_BalanceParm.PLUFileName.Substring(0, Km_BalanceParm.PLUFileName.LastIndexOf("."));
                    string type = Km_BalanceParm.PLUFileName.Substring(Km_BalanceParm.PLUFileName.LastIndexOf("."),
                        Km_BalanceParm.PLUFileName.Length - Km_BalanceParm.PLUFileName.LastIndexOf("."));
                    // sups counts suppliers. The first row raises it to 1 without flushing, and
                    // each later change of sup_no flushes the previous supplier's buffer and
                    // raises it again.
                    int sups = 0;
                    // Rows are sorted so that each supplier's rows are together. For example, A,
                    // A, B with "plu1.txt" gives "plu1A.txt" with two lines, then "plu1B.txt" with
                    // one line, and sups=2.
                    foreach (DataRow item in dt.Select("1=1", "sup_no, item_subno"))
                    {
                        supno = item["sup_no"].ToString();
                        if (supno != c_supno || sups == 0)
                        {
                            if (sups != 0)
                            {
                                plukeyname = filename + c_supno + type;
                                Writefile(plukeyname, strPlu.ToString());
                                strPlu = new StringBuilder();
                            }
                            c_supno = supno;
                            sups++;
                        }
                        strPlu.AppendLine(ItemtoStr(item));
                    }
                    // The last supplier is written here. An empty table writes an empty "plu1.txt"
                    // and reports 0 suppliers.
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
                // Without the supplier option, every row goes into the single PLUFileName.
                foreach (DataRow item in dt.Rows)
                {
                    strPlu.AppendLine(ItemtoStr(item));
                }
                Writefile(Km_BalanceParm.PLUFileName, strPlu.ToString());
            }

            return true;
        }

        /// <summary>
        /// 将数据库中查询出来的单行DataRow，转换为字符串写入商品文件
        /// 标准0101类型，所以采用该方法：标准返回该方法，存在特殊需求的可以重写该方法
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public string ItemtoStr(DataRow item)
        {
            // Builds 15 comma-terminated fields in the same order as the 0102 class: id,
            // item_subno, 0, price, three 0s, valid_days, 0, tare, weight unit, two print flags,
            // name and short name.
            StringBuilder strRow = new StringBuilder();
            strRow.Append(item["id"].ToString() + ",");
            strRow.Append(item["item_subno"].ToString() + ",");
            strRow.Append("0,");

            string price;
            // The special price is used only when SpecPrice is "1" and the value converts to a
            // nonzero number. Otherwise sale_price is used. Both are rounded with midpoints going
            // to even, e.g. 2.345 becomes "2.34".
            if (item["spec_price"] != null && Km_ConverHelper.ToDecimal(item["spec_price"]) != 0 && Km_BalanceParm.SpecPrice == "1")
            {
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
                // Tare is written with three decimals, e.g. 1.2 becomes "1.200". An empty value
                // writes "0".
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
                // weighing "1" writes 0 here, and any other value writes 1.
                strRow.Append("0,");
            }
            else
            {
                strRow.Append("1,");
            }
            if (Km_BalanceParm.BalancePrc == "1")
            {
                // Both print flags are written as a pair, both 1 when BalancePrc is "1", otherwise
                // both 0.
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
            // The printed name is limited to 36 characters and the short name below it to 20. Both
            // fields end with a comma like the others.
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
