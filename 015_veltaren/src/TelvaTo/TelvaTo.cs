/*
 * Holds three scale drivers that derive from VeltaRenlass and override the same hooks: default
 * paths and help text, reading and writing the scale address list, writing product rows to a PLU
 * text file, and sending to the scales. Km_Bcscii0801 keeps its scale list in an INI file and
 * checks for its helper files. For each selected scale it then writes the filtered rows, runs a
 * batch step, converts the result with ConvertData and sends it with TRxData. Km_Bcscii0802 keeps
 * no address list: it writes one CSV of the flagged rows and runs a batch file. Km_Bcom rebuilds
 * an address INI and a per-scale file list from the selected scales that answer a ping, then
 * passes that list's path to a native transfer function. Its fields m and plufile carry the
 * per-scale file name from Balance_Trans into Balance_Exp and back, so those calls must run in
 * that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using System.IO;
using System.Data;
using SxCOM_LIB.SxCOM;
using veltaren.Common;
using System.Windows.Forms;
namespace veltaren.TelvaTo
{
    /// <summary>
    /// B-11 款秤
    /// </summary>
    public class Km_Bcscii0801 : VeltaRenlass
    {
        /// <summary>
        /// The part before the asterisk is the type label stored in IPModle.BalanceType by
        /// GetIpByIniFile. Balance_Trans filters on the same label written out as a literal, so the
        /// two must be changed together. The part after the asterisk is the class name.
        /// </summary>
        public static string BalanceType = "0801:碧彩(BCII)" + "*" + "Km_Bcscii0801";

        #region
        /// <summary>
        /// DefaultIpFile must be set here before GetIpByIniFile or SetIpToIniFile run, since both
        /// read and write that path. Balance_Trans builds the same path again on its own.
        /// </summary>
        public override void IniDefaultStr()
        {

            DefaultIpFile = Km_BalanceParm.FileDir + @"\Bizerba.ini";
            DefaultPlu = Km_BalanceParm.FileDir + @"\SxCOM\output.txt";
            DefaultMemo = "本款秤支持直接传秤，配置文件" + DefaultIpFile;
            DefaultNotes = "必须先安装Microsoft.NET framework 2.0版本，运行SxCOM子目录下的reg.bat注册传秤服务，然后再设置正确的IP地址即可。";
            ShowIniFile = false;

        }
        public override List<IPModle> GetIpByIniFile()
        {
            // A missing address file is created with one enabled scale entry, so the read below
            // has a file to parse. IpIniStr gets the written text only on this path.
            if (!File.Exists(DefaultIpFile))
            {
                StreamWriter sw = new StreamWriter(new FileStream(DefaultIpFile, FileMode.Create, FileAccess.ReadWrite));
                string sw_str = "\r\n[CONFIG]\r\nTHREADNUM =1\r\n[1]\r\n秤号 = 01\r\n\r\n是否传输 = 1\r\nIP = 127.0.0.1\r\n";
                IpIniStr =sw_str;
                sw.Write(sw_str);
                sw.Flush();
                sw.Close();
            }

            Km_IniFile iniFile = new Km_IniFile(DefaultIpFile);
            List<IPModle> ipList = new List<IPModle>();
            // THREADNUM is the count of numbered sections [1]..[n] to read. When it is missing it
            // reads as "0", and the loop adds nothing.
            int x_num = Km_ConverHelper.ToInt(iniFile.ReadString("CONFIG", "THREADNUM", "0"));

            string btype = BalanceType.Substring(0, BalanceType.IndexOf("*"));
            
            // A section with an empty IP is skipped rather than ending the list. Example:
            // THREADNUM=3 with section 2 lacking an IP gives two entries, from sections 1 and 3.
            for (int i = 1; i <= x_num; i++)
            {
                string ip=iniFile.ReadString(i.ToString(), "IP", "");
                if (ip == "")
                    continue;

                IPModle ip2 = new IPModle()
                {

                    BalanceName = iniFile.ReadString(i.ToString(), "秤号", ""),
                    IsChoose = iniFile.ReadString(i.ToString(), "是否传输", "0"),
                    IPAddress = ip,
                    BalanceType = btype

                };
                // GetIPMemo is called on each entry before it is added to the list.
                GetIPMemo(ip2);
                ipList.Add(ip2);
            }
            return ipList;
        }
        /// <summary>
        /// Rewrites the address file from the list, renumbering the sections from 1 in list order.
        /// </summary>
        public override void SetIpToIniFile(List<IPModle> ipLIst)
        {
            // A null or empty list deletes the address file, so the next GetIpByIniFile writes the
            // default file again.
            if (ipLIst == null || ipLIst.Count == 0)
            {
                File.Delete(DefaultIpFile);
                return;
            }
            Km_IniFile iniFile = new Km_IniFile(DefaultIpFile);
            // Sections past the new count stay in the file but are not read back, because reading
            // stops at THREADNUM.
            iniFile.WriteString("CONFIG", "THREADNUM", ipLIst.Count.ToString());
            for (int i = 0; i < ipLIst.Count; i++)
            {
                // PadLeft makes the scale number at least two characters long: "1" becomes "01",
                // while "123" is kept as it is.
                iniFile.WriteString((i + 1).ToString(), "秤号", ipLIst[i].BalanceName.PadLeft(2, '0'));
                iniFile.WriteString((i + 1).ToString(), "是否传输", ipLIst[i].IsChoose);
                iniFile.WriteString((i + 1).ToString(), "IP", ipLIst[i].IPAddress);
                SetIPMemo(ipLIst[i]);
            }
            
                
        }

        /// <summary>
        /// 分秤传输
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public override int Balance_Trans(DataTable dt)
        {
            string fname = Km_BalanceParm.FileDir + @"\Bizerba.ini";
            Km_IniFile iniFile = new Km_IniFile(fname);
            //读取INI配置 秤数量
            string ThreadCount = iniFile.ReadString("CONFIG", "THREADNUM", "0");
            // A fresh result object is made for each run. Each error branch below fills it, passes
            // it to ListBalanceResult and returns -1 before any scale is sent.
            BalanceResult = new veltaren.Model.RespBalanceResult();
            // A count that is missing, zero or negative stops the run before any file is checked.
            if (Km_ConverHelper.ToInt(ThreadCount) <= 0)
            {
                Messages = "联网称配置没有设好，请先设置正确的秤数量！";
                ErrCollention(Messages);
                BalanceResult.Message = Messages;
                BalanceResult.Status = -1;
                ListBalanceResult(BalanceResult);
                return -1;
            }

            // CreateDirectory makes the folder when it is missing and returns its info. Any
            // exception it throws is swallowed, and the file checks below go on.
            fname = Km_BalanceParm.FileDir + @"\SxCOM2010";
            try
            {
                DirectoryInfo di = Directory.CreateDirectory(fname);
                if (!di.Exists)
                {
                    Messages = "请先将接口文件拷贝到安装目录的SxCOM2010下！";
                    ErrCollention(Messages);
                    BalanceResult.Message = Messages;
                    BalanceResult.Status = -1;
                    ListBalanceResult(BalanceResult);
                    return -1;
                }
            }
            catch
            {
            }

            // This check and the three after it stop the run at the first missing helper file
            // under SxCOM, each with its own message.
            if (!File.Exists(Km_BalanceParm.FileDir + @"\SxCOM\Fce32.dll"))
            {
                Messages = "动态库文件 Fce32.dll不存在!";
                ErrCollention(Messages);
                BalanceResult.Message = Messages;
                BalanceResult.Status = -1;
                ListBalanceResult(BalanceResult);
                return -1;
            }

            if (!File.Exists(Km_BalanceParm.FileDir + @"\SxCOM\plstcsv.if"))
            {
                Messages = "传输格式文件 plstcsv.if 不存在！";
                ErrCollention(Messages);
                BalanceResult.Message = Messages;
                BalanceResult.Status = -1;
                ListBalanceResult(BalanceResult);
                return -1;
            }

            if (!File.Exists(Km_BalanceParm.FileDir + @"\SxCOM\Swc_bat.exe") || !File.Exists(Km_BalanceParm.FileDir + @"\SxCOM\Sxascii.exe"))
            {
                Messages = "缺少必须的传秤文件Swc_bat.exe或Sxascii.exe，请联系碧彩供应商!";
                ErrCollention(Messages);
                BalanceResult.Message = Messages;
                BalanceResult.Status = -1;
                ListBalanceResult(BalanceResult);
                return -1;
            }

            if (!File.Exists(Km_BalanceParm.FileDir + @"\SxCOM\RemoveBOM.bat"))
            {
                Messages = "缺少[RemoveBOM.bat]UTF-8转换文件！";
                ErrCollention(Messages);
                BalanceResult.Message = Messages;
                BalanceResult.Status = -1;
                ListBalanceResult(BalanceResult);
                return -1;
            }

            // dtItem takes the columns of dt but none of its rows, and the same table is reused
            // for every scale.
            DataTable dtItem = new DataTable();
            dtItem = dt.Clone();
            // Only scales marked "1" and carrying this driver's label are sent. The literal must
            // match the part of BalanceType before the asterisk.
            List<IPModle> ipList = Km_BalanceParm.ListIPAddress.Where(p => p.IsChoose == "1" && p.BalanceType == "0801:碧彩(BCII)").ToList();
            // ret starts at 1 and becomes -1 when any scale's conversion fails. The remaining
            // scales are still processed.
            int ret = 1;
            for (int ipIndex = 0; ipIndex < ipList.Count; ipIndex++)
            {
                // GetFilterRows picks the rows for this scale, and only those with auto_flag "1"
                // are kept. Clear first drops the rows copied for the previous scale.
                DataRow[] rows = GetFilterRows(dt, ipList[ipIndex]);
                dtItem.Clear();
                foreach (DataRow row in rows)
                {
                    if (row["auto_flag"].ToString() != "1")
                    {
                        continue;
                    }
                    dtItem.ImportRow(row);
                }

                // Balance_Exp with a null scale writes dtItem to the PLU file. The batch step, the
                // conversion and the send all work in the SxCOM folder, so these calls must keep
                // this order. The conversion is given plu_utf.txt, PLST and plstcsv.if.
                Balance_Exp(dtItem, null);
                RunExeByProcess(Km_BalanceParm.FileDir + @"\SxCOM\RemoveBOM.bat", "", "", false, false);

                ConvertData controller = new ConvertData();
                // A non-zero return means conversion failed. The error is reported and the send
                // below is skipped for this scale.
                if (controller.Convert(Km_BalanceParm.FileDir + @"\SxCOM", "plu_utf.txt", "PLST", "plstcsv.if") != 0)
                {
                    Messages = ipList[ipIndex].IPAddress + "转换传秤文件失败，请检查配置文件是否齐全！";
                    ErrCollention(Messages);
                    BalanceResult.Message = Messages;
                    BalanceResult.Status = -1;
                    ListBalanceResult(BalanceResult);
                    ret = -1;
                    continue;
                }
                TRxData controlSend = new TRxData();

                // Sends over Ethernet on port 1025 with the "S PLST" command. Its result is not
                // checked, so the method returns 1 unless a prerequisite check or a conversion fails.
                controlSend.Ethernet(Km_BalanceParm.FileDir + @"\SxCOM", ipList[ipIndex].IPAddress, 1025, "S PLST");
            }
            return ret;
        }

        /// <summary>
        /// Writes the product file. With FileBySup "1" the user is asked when none of AutoTrans,
        /// DWT_Trans or GD_Trans is "1", and the file is split per supplier only when the user
        /// confirms.
        /// </summary>
        public override bool Balance_Exp(DataTable dt, IPModle mode = null)
        {
            StringBuilder sb_plu = new StringBuilder();

            // With FileBySup other than "1", the dialog is never shown and all rows are written to
            // PLUFileName.
            if (Km_BalanceParm.FileBySup == "1")
            {
                // The dialog is not shown in the automatic modes, where the answer is ignored.
                // Cancel is the default button.
                DialogResult dl = (Km_BalanceParm.AutoTrans != "1" && Km_BalanceParm.DWT_Trans != "1" && Km_BalanceParm.GD_Trans != "1") ? MessageBox.Show("直传秤不应按供应商分文件，是否强制分文件？", "提示信息", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) : DialogResult.Cancel;
                // The supplier split runs only when the user pressed OK outside the automatic
                // modes. In every other case, all rows of dt go into PLUFileName.
                if (Km_BalanceParm.AutoTrans != "1" && dl == DialogResult.OK && Km_BalanceParm.DWT_Trans != "1" && Km_BalanceParm.GD_Trans != "1")
                {
                    string supno = "";
                    string supno_temp = "";
                    string temp_plu = "";
                    // PLUFileName is split at its last dot, so it must contain one. For
                    // "d:\plu.txt" the base is "d:\plu" and the extension ".txt". Without a dot,
                    // LastIndexOf returns -1 and Substring throws.
                    string PluFileName = Km_BalanceParm.PLUFileName.Substring(0, Km_BalanceParm.PLUFileName.LastIndexOf('.'));
                    string PluFileext = Km_BalanceParm.PLUFileName.Substring(Km_BalanceParm.PLUFileName.LastIndexOf('.'), Km_BalanceParm.PLUFileName.Length - Km_BalanceParm.PLUFileName.LastIndexOf('.'));
                    int gropnum = 1;
                    // Rows with auto_flag "1" are sorted by supplier and then item_subno, which
                    // keeps each supplier's rows together. When the supplier changes, the buffered
                    // lines are written to the previous supplier's file. Example: suppliers A, A,
                    // B give pluA.txt with two lines and pluB.txt with one, and gropnum ends at 2.
                    foreach (DataRow item in dt.Select("auto_flag='1'", "sup_no, item_subno"))
                    {
                        supno_temp = item["sup_no"].ToString();
                        if (supno_temp != supno && sb_plu.Length > 0)
                        {
                            temp_plu = PluFileName + supno + PluFileext;
                            Writefile(temp_plu, sb_plu.ToString());
                            sb_plu = new StringBuilder();
                            gropnum++;
                        }
                        supno = supno_temp;

                        sb_plu.AppendLine(ItemtoStr(item));
                    }
                    // The last group is written after the loop. With no rows, this writes empty
                    // text under a name with an empty supplier code, and the message still reports
                    // 1 supplier.
                    temp_plu = PluFileName + supno + PluFileext;
                    Writefile(temp_plu, sb_plu.ToString());
                    Messages = "已经成功导出商品文件到" + PluFileName + "[" + gropnum.ToString() + "个供应商]" + PluFileext + "文件";
                    ErrCollention(Messages);
                }
                else
                {
                    // Every row of dt is written here, whatever its auto_flag. When called from
                    // Balance_Trans, dt already holds only flagged rows.
                    foreach (DataRow item in dt.Rows)
                    {
                        sb_plu.AppendLine(ItemtoStr(item));
                    }
                    Writefile(Km_BalanceParm.PLUFileName, sb_plu.ToString());
                }
            }
            else
            {
                foreach (DataRow item in dt.Rows)
                {
                    sb_plu.AppendLine(ItemtoStr(item));
                }
                Writefile(Km_BalanceParm.PLUFileName, sb_plu.ToString());
            }
            return true;

        }

        /// <summary>
        /// Builds one comma-separated record in which every field, including the last, ends with a
        /// comma. The fields are id, a sale-mode flag, the price in hundredths, a fixed "00",
        /// item_no, valid_days and the name.
        /// </summary>
        public string ItemtoStr(DataRow item)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(item["id"].ToString() + ",");
            // weighing "1" writes 0, and any other value writes 1.
            if (item["weighing"].ToString() == "1")
            {
                sb.Append("0,");
            }
            else
            {
                sb.Append("1,");
            }
            string price;
            // spec_price is used only when SpecPrice is "1" and it converts to a non-zero value;
            // otherwise sale_price is used. The price is rounded to two places and then multiplied
            // by 100. Example: 12.346 rounds to 12.35 and is written as "1235.00", because the
            // decimal keeps the two places from rounding.
            if (item["spec_price"] == null || Km_ConverHelper.ToDecimal(item["spec_price"]) == 0
                || Km_BalanceParm.SpecPrice != "1")
            {
                price = (Math.Round(Km_ConverHelper.ToDecimal(item["sale_price"]), 2) * 100).ToString();
            }
            else
                price = (Math.Round(Km_ConverHelper.ToDecimal(item["spec_price"]), 2) * 100).ToString();
            sb.Append(price + ",");
            sb.Append("00,");
            sb.Append(item["item_no"].ToString() + ",");
            sb.Append(item["valid_days"].ToString() + ",");
            string item_name;
            // FullName "1" picks item_name, and any other value picks item_subname. No length
            // limit is applied here, unlike Km_Bcom.ItemtoStr.
            if (Km_BalanceParm.FullName == "1")
                item_name = item["item_name"].ToString();
            else
                item_name = item["item_subname"].ToString();
            sb.Append(item_name + ",");
            return sb.ToString();
        }

        #endregion


    }

    /// <summary>
    /// B-12 款秤多线程
    /// </summary>
    public class Km_Bcscii0802 : VeltaRenlass
    {
        public static string BalanceType = "0802:碧彩(多线程)" + "*" + "Km_Bcscii0802";

        #region
        /// <summary>
        /// Both paths are left empty and ShowIniFile is true. This driver reads and writes no
        /// address file of its own.
        /// </summary>
        public override void IniDefaultStr()
        {

            DefaultIpFile = "";
            DefaultPlu = "";
            DefaultMemo = "本款秤支持直接传秤，支持多线程多称传输。在SxCOMII目录下每1个子文件夹表示1台称，例如，将1复制成2即可实现2台称传输。";
            DefaultNotes = "必须先安装Microsoft.NET framework 2.0或以上版本，再在IP_Address.txt里面设置正确的IP地址即可传输。";
            ShowIniFile = true;

        }
        /// <summary>
        /// Always returns an empty list, and SetIpToIniFile below ignores its argument.
        /// </summary>
        public override List<IPModle> GetIpByIniFile()
        {
            return new List<IPModle>();
        }
        public override void SetIpToIniFile(List<IPModle> ipLIst)
        {

        }

        /// <summary>
        /// 分秤传输
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public override int Balance_Trans(DataTable dt)
        {

            // This is the same folder check as in Km_Bcscii0801, but a failure here only logs the
            // message and returns -1. BalanceResult is not filled.
            string fname = Km_BalanceParm.FileDir + @"\SxCOMII";
            try
            {
                DirectoryInfo di = Directory.CreateDirectory(fname);
                if (!di.Exists)
                {
                    Messages = "请先将接口文件拷贝到安装目录的SxCOMII下！";
                    ErrCollention(Messages);
                    return -1;
                }
            }
            catch
            {
            }

            // One buffer collects rows for all scales. Rows without auto_flag "1", or with a blank
            // or whitespace item_no, are skipped.
            StringBuilder sb = new StringBuilder();
            foreach (DataRow item in dt.Rows)
            {

                if (item["auto_flag"].ToString() != "1" || string.IsNullOrWhiteSpace(item["item_no"].ToString()))
                    continue;

                // The record follows Km_Bcscii0801.ItemtoStr with a few changes: there is no id
                // field, valid_days goes through ToInt64, and item_name is always used. Each line
                // ends with "\r\n" after the trailing comma. The sale-mode flag and the hundredths
                // price, such as 12.346 becoming "1235.00", work the same way.
                sb.Append(item["weighing"].ToString() == "1" ? "0," : "1,");
                string price;
                if (item["spec_price"] == null || Km_ConverHelper.ToDecimal(item["spec_price"]) == 0
                    || Km_BalanceParm.SpecPrice != "1")
                {
                    price = (Math.Round(Km_ConverHelper.ToDecimal(item["sale_price"]), 2) * 100).ToString();
                }
                else
                {
                    price = (Math.Round(Km_ConverHelper.ToDecimal(item["spec_price"]), 2) * 100).ToString();
                }
                sb.Append(price + ",");
                sb.Append("00,");
                sb.Append(item["item_no"].ToString() + ",");
                sb.Append(Km_ConverHelper.ToInt64(item["valid_days"]).ToString() + ",");
                sb.Append(item["item_name"].ToString() + ",");
                sb.Append("\r\n");

            }
            // PLU_ASC.csv is overwritten on each run, even when no row qualifies.
            Writefile(Km_BalanceParm.FileDir + @"\SxCOMII\PLU_ASC.csv", sb.ToString());

            // The batch file is run after the CSV is written. The method returns 1 whatever the
            // batch does.
            RunExeByProcess(Km_BalanceParm.FileDir + @"\SxCOMII\Transmit_PLU.bat", "", "", false, false);

            return 1;
        }
        #endregion

    }

    /// <summary>
    /// 托利多Acs-JJ(bCom) 款秤
    /// </summary>
    public class Km_Bcom : VeltaRenlass
    {
        /// <summary>
        /// The part before the asterisk must match the literal filter in Balance_Trans and the
        /// label that GetIpByIniFile stores.
        /// </summary>
        public static string BalanceType = "0103:托利多Acs-JJ(bCom)" + "*" + "Km_Bcom";
        /// <summary>
        /// Balance_Trans sets m to the per-scale index before each Balance_Exp call. When m is
        /// non-empty, the unsplit export writes to a file numbered with it. m is not reset after a
        /// run, so later direct calls keep using the last index.
        /// </summary>
        public string m = "";        //分秤号
        /// <summary>
        /// Balance_Exp sets plufile to the path of the numbered file, and Balance_Trans reads it
        /// back. An empty value means PLUFileName was used instead. It is reset only at the start
        /// of Balance_Trans.
        /// </summary>
        public string plufile = "";  //分秤PLU文件


        #region
        /// <summary>
        /// DefaultIpFile is set for display, but the address methods below read and write
        /// AllIpFile.
        /// </summary>
        public override void IniDefaultStr()
        {
            DefaultIpFile = Km_BalanceParm.FileDir + @"\Acs-JJ-Transscale.ini";
            AllIpFile = Km_BalanceParm.FileDir + "\\ScaleAddress0103.ini";
            DefaultPlu = @"c:\Acs-JJ-PLU.txt";
            DefaultMemo = "本款秤支持直接传秤，配置文件 " + DefaultIpFile;
            DefaultNotes = "确保程序目录下存在TransferEth.dll,ScaleType.dll,RL00_DLL.dll,bPro_DLL.dll,DLLTable.bin(以上文件可在对应秤的安装光盘中找到)，设置正确的IP地址即可。";

        }

        /// <summary>
        /// Native entry point that takes the path of the per-scale file list as an ANSI buffer.
        /// Balance_Trans does not read its return value.
        /// </summary>
        [DllImport("Transfereth.dll", EntryPoint = "Transfer_Ethernet", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern long Transfer_Ethernet(StringBuilder szTrfout);

        //功能：传输ACS_JJ ExScale电子秤系统，专业为超市和商场用的电子秤
        //备注：传输ACS_JJ ExScale电子秤系统，专业为超市和商场用的电子秤
        public override List<IPModle> GetIpByIniFile()
        {
            // Built without a file, so each read and write below names the file explicitly.
            Km_IniFile iniFile = new Km_IniFile();
            List<IPModle> ipList = new List<IPModle>();

            string btype = BalanceType.Substring(0, BalanceType.IndexOf("*"));
            // When AllIpFile exists, it is the only source. The seeding code further down runs
            // only when it is missing.
            if (File.Exists(AllIpFile))
            {
                int threadnum = Km_ConverHelper.ToInt(iniFile.ReadStringByFile(AllIpFile, "config", "THREADNUM", "0"));
                for (int i = 1; i <= threadnum; i++)
                {
                    string ip = iniFile.ReadStringByFile(AllIpFile, i.ToString(), "IP", "");
                    // Unlike Km_Bcscii0801, the first empty IP ends the list. Example: THREADNUM=3
                    // with section 2 lacking an IP gives only section 1.
                    if (ip == "")
                        break;

                    // Choose defaults to "1" and the name defaults to the section number. The port
                    // is read as text.
                    IPModle ip2 = new IPModle()
                    {
                        IsChoose = iniFile.ReadStringByFile(AllIpFile, i.ToString(), "Choose", "1"),
                        IPAddress = ip,
                        BalanceName = iniFile.ReadStringByFile(AllIpFile, i.ToString(), "Name", i.ToString()),
                        Port = iniFile.ReadStringByFile(AllIpFile, i.ToString(), "PORT", ""),
                        BalanceType = btype
                    };
                    GetIPMemo(ip2);
                    ipList.Add(ip2);

                }
                return ipList;
            }


            // A missing AllIpFile is first seeded from Transscale.ini when that file exists.
            // Because of the false argument, the copy never overwrites an existing target.
            string filename = Km_BalanceParm.FileDir + @"\Transscale.ini";
            if (File.Exists(filename))
            {
                File.Copy(filename,AllIpFile,false);
            }

            // If neither file exists, a default file with three sample scales is written, so the
            // read below returns entries.
            if (!File.Exists(AllIpFile))
            {

                StreamWriter sw = new StreamWriter(new FileStream(AllIpFile, System.IO.FileMode.Create, FileAccess.ReadWrite));
                string sw_str = "[CONFIG]\r\nMEDIA=1\r\nTHREADNUM=3\r\n\r\n[1]\r\nIP=192.168.1.100\r\nPORT=3001\r\nNAME=Fish Scale\r\n\r\n[2]\r\nIP=192.168.1.101\r\nPORT=3001\r\nNAME=Sea Scale\r\n\r\n[3]\r\nIP=192.168.1.102\r\nPORT=3001\r\nNAME=Corn Scale";
                sw.Write(sw_str);
                sw.Flush();
                sw.Close();
            }

            {

                // The same reading loop as above, now run on the seeded or default file.
                int x_num = Km_ConverHelper.ToInt(iniFile.ReadStringByFile(AllIpFile, "config", "THREADNUM", "0"));
                for (int i = 1; i <= x_num; i++)
                {
                    string ip = iniFile.ReadStringByFile(AllIpFile, i.ToString(), "IP", "");
                    if (ip == "")
                        break;

                    IPModle ip3 = new IPModle()
                    {
                        IsChoose = iniFile.ReadStringByFile(AllIpFile, i.ToString(), "Choose", "1"),
                        IPAddress = ip ,
                        BalanceName = iniFile.ReadStringByFile(AllIpFile, i.ToString(), "Name", i.ToString()),
                        Port = iniFile.ReadStringByFile(AllIpFile, i.ToString(), "PORT", ""),
                        BalanceType = btype
                    };
                    GetIPMemo(ip3);
                    ipList.Add(ip3);

                }

            }

            return ipList;
        }
        /// <summary>
        /// Rewrites AllIpFile from the list, renumbering sections from 1. A null or empty list
        /// returns without touching the file, unlike Km_Bcscii0801, which deletes it.
        /// </summary>
        public override void SetIpToIniFile(List<IPModle> ipLIst)
        {

            //写入IP配置
            if (ipLIst == null)
                return;

            if (ipLIst.Count == 0)
                return;

            Km_IniFile iniFile = new Km_IniFile();
            string btype = BalanceType.Substring(0, BalanceType.IndexOf("*"));
            for (int i = 0; i < ipLIst.Count; i++)
            {
                IPModle item = ipLIst[i];
                // Sections past the new count stay in the file but are not read back, because
                // reading stops at THREADNUM.
                iniFile.WriteStringByFile(AllIpFile, (i + 1).ToString(), "IP", item.IPAddress);
                iniFile.WriteStringByFile(AllIpFile, (i + 1).ToString(), "NAME", item.BalanceName);
                iniFile.WriteStringByFile(AllIpFile, (i + 1).ToString(), "PORT", item.Port);
                iniFile.WriteStringByFile(AllIpFile, (i + 1).ToString(), "Choose", item.IsChoose);
                SetIPMemo(item);
            }

            // THREADNUM is written after the sections, and MEDIA is fixed at 1.
            iniFile.WriteStringByFile(AllIpFile, "CONFIG", "THREADNUM", ipLIst.Count.ToString());
            iniFile.WriteStringByFile(AllIpFile, "CONFIG", "MEDIA", "1");
        }

        /// <summary>
        /// 分秤传输
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public override int Balance_Trans(DataTable dt)
        {
            // An exception from any step below is logged, reported through BalanceResult, and ends
            // the whole run with -1.
            try
            {
                //bCom 全传
                BalanceResult = new veltaren.Model.RespBalanceResult();
                // With no selected scale of this label, the method returns -1 before any file is
                // touched.
                List<IPModle> ipList = Km_BalanceParm.ListIPAddress.Where(p => p.IsChoose == "1" && p.BalanceType == "0103:托利多Acs-JJ(bCom)").ToList();
                if (ipList == null || ipList.Count == 0)
                {
                    Messages = "0103托利多Acs-JJ(bCom):未选择传秤IP信息!";
                    ErrCollention(Messages);
                    BalanceResult.Message = Messages;
                    BalanceResult.Status = -1;
                    ListBalanceResult(BalanceResult);
                    return -1;
                }

                // scaleaddress.ini is rebuilt from scratch on each run, with THREADNUM kept at 0
                // until the real count is known at the end. Transscale.ini is deleted here and
                // written again after the loop.
                string ipfile = Km_BalanceParm.FileDir + @"\scaleaddress.ini";
                CommonHelper.DeleteFile(ipfile);
                Km_IniFile iniFile = new Km_IniFile(ipfile);
                iniFile.WriteString("CONFIG", "MEDIA", "1");//1以太网 0 串口
                iniFile.WriteString("CONFIG", "THREADNUM", "0");

                string Transscalefile = Km_BalanceParm.FileDir + @"\Transscale.ini";
                CommonHelper.DeleteFile(Transscalefile);
                string Transscale = "";
                // ipindex numbers only the scales that answer the ping, starting at 1, so section
                // numbers stay consecutive. Example: with three selected scales where the second
                // fails, sections 1 and 2 hold the first and third scales, and THREADNUM becomes
                // 2.
                int ipindex = 1;
                plufile = "";
                foreach (IPModle item in ipList)
                {
                    // An unreachable scale is reported and skipped, and it does not change the
                    // return value.
                    if (!PingIp(item.IPAddress))
                    {
                        Messages = "0103托利多Acs-JJ(bCom):IP[" + item.IPAddress + "]连接失败!";
                        ErrCollention(Messages);
                        BalanceResult.Message = Messages;
                        BalanceResult.Status = -1;
                        ListBalanceResult(BalanceResult);
                        continue;
                    }

                    iniFile.WriteString(ipindex.ToString(), "IP", item.IPAddress);
                    iniFile.WriteString(ipindex.ToString(), "PORT", item.Port);
                    iniFile.WriteString(ipindex.ToString(), "NAME", item.BalanceName);
                    // m must be set before Balance_Exp so the rows for this scale go to a numbered
                    // file. Balance_Exp then sets plufile, which is read just below.
                    m = ipindex.ToString();
                    Balance_Exp(dt, item);
                    string dstfilename = Km_BalanceParm.FileDir + @"\Acs-JJ-PLU" + ipindex.ToString() + ".txt";
                    // Each line of Transscale.ini has the form "index:path", pairing the section
                    // number in scaleaddress.ini with that scale's PLU file.
                    if (plufile != "")
                    {
                        Transscale += ipindex.ToString() + ":" + plufile + "\r\n";
                    }
                    else
                    {
                        Transscale += ipindex.ToString() + ":" + Km_BalanceParm.PLUFileName + "\r\n";
                    }
                    // The file just written for this scale (the one named in Transscale.ini) is also
                    // copied to Acs-JJ-PLU{n}.txt. An exception from the copy lands in the catch and
                    // ends the whole run.
                    File.Copy(plufile != "" ? plufile : Km_BalanceParm.PLUFileName, dstfilename, true);
                    ipindex++;
                }
                //写入分线程传秤控制
                StreamWriter sw = new StreamWriter(new FileStream(Transscalefile, System.IO.FileMode.Create, FileAccess.ReadWrite));

                // The list file is written even when it is empty, which happens when no scale
                // answered.
                sw.Write(Transscale);
                sw.Flush();
                sw.Close();

                // ipindex - 1 is the number of scales that were reached.
                iniFile.WriteString("CONFIG", "THREADNUM", (ipindex - 1).ToString());

                // The native transfer runs only when at least one scale was reached. Otherwise the
                // method returns 1 without sending anything.
                if (ipindex > 1)
                {
                    Transfer_Ethernet(new StringBuilder(Transscalefile));

                    // After a one-second wait, the contents of resultlog.ini, if the file exists
                    // and is non-empty, are reported with status 1.
                    Thread.Sleep(1000);
                    if (File.Exists(Km_BalanceParm.FileDir + @"\resultlog.ini"))
                    {
                        string temprun = File.ReadAllText(Km_BalanceParm.FileDir + @"\resultlog.ini");
                        if (temprun.Length > 0)
                        {
                            Messages = "执行完毕，结果如下：\r\n" + temprun;
                            ErrCollention(Messages);
                            BalanceResult.Message = Messages;
                            BalanceResult.Status = 1;
                            ListBalanceResult(BalanceResult);
                        }
                    }
                }
                // Returns 1 even when some scales failed the ping.
                return 1;
            }
            catch(Exception e)
            {
                Messages = "托利多传称异常:" + e.Message;
                Km_Log.WriteLog(Messages);
                ErrCollention(Messages);
                BalanceResult.Message = Messages;
                BalanceResult.Status = -1;
                ListBalanceResult(BalanceResult);
                return -1;
            }

        }

        public override bool Balance_Exp(DataTable dt, IPModle mode = null)
        {
            // GetFilterRows picks the rows for the given scale, and mode is passed to it as is,
            // including null.
            DataRow[] dr = GetFilterRows(dt, mode);


            //************生成PLU文件 *******************************

            bool Is_
                = false;
            // The component field is appended to each record only when dt has an item_component
            // column.
            if (dt.Columns.Contains("item_component"))
                Is_ = true;

            StringBuilder sb_plu = new StringBuilder();

            if (Km_BalanceParm.FileBySup == "1")
            {
                DialogResult dl = (Km_BalanceParm.AutoTrans != "1" && Km_BalanceParm.DWT_Trans != "1" && Km_BalanceParm.GD_Trans != "1") ? MessageBox.Show("直传秤不应按供应商分文件，是否强制分文件？", "提示信息", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) : DialogResult.Cancel;
                if (Km_BalanceParm.AutoTrans != "1" && dl == DialogResult.OK && Km_BalanceParm.DWT_Trans != "1" && Km_BalanceParm.GD_Trans != "1")
                {
                    string supno = "";
                    string supno_temp = "";
                    string temp_plu = "";
                    string PluFileName = Km_BalanceParm.PLUFileName.Substring(0, Km_BalanceParm.PLUFileName.LastIndexOf('.'));
                    string PluFileext = Km_BalanceParm.PLUFileName.Substring(Km_BalanceParm.PLUFileName.LastIndexOf('.'), Km_BalanceParm.PLUFileName.Length - Km_BalanceParm.PLUFileName.LastIndexOf('.'));
                    int gropnum = 1;
                    // The split path sorts every row of dt through Select("1=1") rather than using
                    // the filtered dr. It writes one file per supplier and leaves plufile
                    // unchanged, so Balance_Trans falls back to PLUFileName.
                    foreach (DataRow item in dt.Select("1=1", "sup_no, item_subno"))
                    {
                        supno_temp = item["sup_no"].ToString();
                        if (supno_temp != supno && sb_plu.Length > 0)
                        {
                            temp_plu = PluFileName + supno + PluFileext;
                            Writefile(temp_plu, sb_plu.ToString());
                            sb_plu = new StringBuilder();
                            gropnum++;
                        }
                        supno = supno_temp;

                        sb_plu.AppendLine(ItemtoStr(item, Is_));
                    }
                    temp_plu = PluFileName + supno + PluFileext;
                    Writefile(temp_plu, sb_plu.ToString());
                    Messages = "已经成功导出商品文件到" + PluFileName + "[" + gropnum.ToString() + "个供应商]" + PluFileext + "文件";
                    ErrCollention(Messages);
                }
                else
                {
                    // The rows of dr go into PLUFileName when FileBySup is "1" but no split was
                    // chosen.
                    foreach (DataRow item in dr)
                    {
                        sb_plu.AppendLine(ItemtoStr(item, Is_));
                    }
                    Writefile(Km_BalanceParm.PLUFileName, sb_plu.ToString());
                }

            }
            else
            {
                foreach (DataRow item in dr)
                {
                    sb_plu.AppendLine(ItemtoStr(item, Is_));
                }
                // A non-empty m sends the rows to the numbered file and records its path in
                // plufile for Balance_Trans. An empty m writes to PLUFileName.
                if (m != "")
                {
                    plufile = @"c:\output" + m + ".txt";
                    Writefile(plufile, sb_plu.ToString());
                }
                else
                {
                    Writefile(Km_BalanceParm.PLUFileName, sb_plu.ToString());
                }
            }

            return true;
        }
        
        /// <summary>
        /// Builds one record in this order: id, item_subno, 0, the price with three decimals, three
        /// zeros, valid_days, 0, the tare, the sale-mode flag, two BalancePrc flags, the name, and
        /// an optional component. The record ends with "\r\n". Both callers use AppendLine, so each
        /// record in the file is followed by two line breaks.
        /// </summary>
        public string ItemtoStr(DataRow item, bool Bcomponet)
        {
            StringBuilder hh = new StringBuilder();

            hh.Append(item["id"].ToString() + ",");
            hh.Append(item["item_subno"].ToString() + ",");
            hh.Append("0" + ",");
            string price;
            // spec_price is used only when SpecPrice is "1" and it converts to a non-zero value.
            // The price is rounded to two places and printed with three. Example: 12.346 becomes
            // "12.350", and 0 becomes "0.000".
            if (item["spec_price"] == null || Km_ConverHelper.ToDecimal(item["spec_price"]) == 0
                || Km_BalanceParm.SpecPrice != "1")
            {
                price = (Math.Round(Km_ConverHelper.ToDecimal(item["sale_price"]), 2)).ToString("#0.000");
            }
            else
                price = (Math.Round(Km_ConverHelper.ToDecimal(item["spec_price"]), 2)).ToString("#0.000");
            hh.Append(price + ",");

            hh.Append("0,");
            hh.Append("0,");
            hh.Append("0,");

            hh.Append(item["valid_days"].ToString() + ",");
            hh.Append("0,");

            // A positive tare is printed with three decimals, so 0.05 becomes "0.050". Zero or a
            // negative tare writes "0".
            decimal dTare = Km_ConverHelper.ToDecimal(item["tare"]);
            if (dTare > 0)
                hh.Append(dTare.ToString("#0.000") + ",");
            else
                hh.Append("0,");
            // weighing "1" writes 0, and any other value writes 1, the same as in Km_Bcscii0801.
            if (item["weighing"].ToString() == "1")
            {
                hh.Append("0,");
            }
            else
            {
                hh.Append("1,");
            }
            // BalancePrc "1" writes two fields of 1, and any other value writes two fields of 0.
            if (Km_BalanceParm.BalancePrc == "1")
            {
                hh.Append("1,");
                hh.Append("1,");
            }
            else
            {
                hh.Append("0,");
                hh.Append("0,");
            }
            string item_name;
            if (Km_BalanceParm.FullName == "1")
                item_name = item["item_name"].ToString();
            else
                item_name = item["item_subname"].ToString();
            // The name is cut to its first 27 characters and the component to its first 20.
            // Example: a 30-character name keeps characters 0 to 26.
            if (item_name.Length > 27)
            {
                item_name = item_name.Substring(0, 27);
            }
            hh.Append(item_name + ",");
            if (Bcomponet)
            {
                string item_counterpoint = item["item_component"].ToString();
                if (item_counterpoint.Length > 20)
                {
                    item_counterpoint = item_counterpoint.Substring(0, 20);
                }
                hh.Append(item_counterpoint + ",");
            }
            hh.Append("\r\n");
            return hh.ToString();
        }

        #endregion


    }
}
