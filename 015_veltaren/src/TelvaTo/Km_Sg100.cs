/*
 * Builds a comma-separated PLU file from item rows and sends it to the chosen scales through the
 * SMScale COM object, keeping the scale list in an INI file of numbered sections. GetIpByIniFile
 * and SetIpToIniFile both work on DefaultIpFile, which IniDefaultStr sets, and keep a copy under
 * the name sm100.ini in the same folder. The CONFIG/IP key holds the chosen addresses joined by
 * commas. Balance_Trans picks the chosen entries of this type from Km_BalanceParm.ListIPAddress
 * and writes their addresses to CONFIG/IP. It then calls Balance_Exp to write
 * Km_BalanceParm.PLUFileName, passes that file and the address list to the COM object, and records
 * one result per line of the status text it returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.IO;
using veltaren.Model;
using System.Text.RegularExpressions;
using Km_ProxyBalance;
using SMScaleDLL;

namespace veltaren.TelvaTo
{
    /// <summary>
    /// SMScale.dll控件传称
    /// </summary>
    public class Km_Sg100 : VeltaRenlass
    {
        #region 默认配置参数
        /// <summary>
        /// 寺岗公司SM-100/SM-80控件传称
        /// </summary>
        public static string BalanceType = "0307:寺岗SM-100/SM-80直接传秤*Km_Sg100";
        #endregion

        /// <summary>
        /// 设置默认值
        /// </summary>
        public override void IniDefaultStr()
        {
            // AllIpFile and DefaultPlu stay empty; the scale list for this type is read from
            // DefaultIpFile and its sm100.ini copy.
            DefaultIpFile = Km_BalanceParm.FileDir + "\\sm1000307.ini";
            AllIpFile = "";
            DefaultPlu = "";
            DefaultMemo = "本款秤支持直接传秤,各IP地址间用逗号隔开，配置文件 "+DefaultIpFile;
            DefaultNotes = "后台新增寺岗SM100/SM-80直接传秤功能，运行ScaleDLL\\Bin子目录下的reg.bat注册传秤服务，设置正确的IP地址即可";
        }

        /// <summary>
        /// 通过配置文件获取电脑秤IP
        /// </summary>
        public override List<IPModle> GetIpByIniFile()
        {
            // If DefaultIpFile is missing but sm100.ini exists, the copy is restored first, so a
            // list saved under that name is still picked up.
            string oipFile = Km_BalanceParm.FileDir + "\\sm100.ini";
            Km_IniFile km_initFile = new Km_IniFile(DefaultIpFile);
            List<IPModle> ms = new List<IPModle>();
            if (!File.Exists(DefaultIpFile) && File.Exists(oipFile))
            {
                File.Copy(oipFile, DefaultIpFile, true);
            }
            // When neither file exists, two sample sections and a matching CONFIG/IP list are
            // written, so the read below returns two chosen entries.
            if (!File.Exists(DefaultIpFile))
            {
                km_initFile.WriteString("1", "configs", "1");
                km_initFile.WriteString("1", "IP", "192.168.250.120");
                km_initFile.WriteString("1", "PORT", "");
                km_initFile.WriteString("2", "configs", "1");
                km_initFile.WriteString("2", "IP", "192.168.250.121");
                km_initFile.WriteString("2", "PORT", "");
                km_initFile.WriteString("CONFIG", "IP", "192.168.250.120,192.168.250.121");
            }
            if (File.Exists(DefaultIpFile))
            {
                // When CONFIG/IP holds addresses but section 1 has no IP, the numbered sections
                // are rebuilt from that list. For example, "a,,b" writes section 1 = a and section
                // 2 = b, both chosen. Empty items are skipped and do not use up a number.
                var ips = km_initFile.ReadString("CONFIG", "IP", "").Split(',');
                if (ips != null && ips.Length > 0 && km_initFile.ReadString("1", "IP", "") == "")
                {
                    var j = 0;
                    foreach (var item in ips)
                    {
                        if (item != "")
                        {
                            km_initFile.WriteString((j + 1).ToString(), "configs", "1");
                            km_initFile.WriteString((j + 1).ToString(), "IP", item);
                            km_initFile.WriteString((j + 1).ToString(), "PORT", "");
                            j++;
                        }
                    }
                }
                // Sections 1 to 200 are scanned and a section with an empty IP is skipped rather
                // than ending the scan, so gaps in the numbering are allowed. The stored type is
                // the text of BalanceType before '*', which is the exact string Balance_Trans
                // filters on.
                var balanceNumMax = 200;
                for (var i = 1; i <= balanceNumMax; i++)
                {
                    var ipAddress = km_initFile.ReadString(i.ToString(), "IP", "");
                    // A section without a configs key defaults to "0", so it shows as not chosen.
                    var isChoose = km_initFile.ReadString(i.ToString(), "configs", "0");
                    var port = km_initFile.ReadString(i.ToString(), "PORT", "");
                    if (ipAddress == "") continue;
                    IPModle ipModle = new IPModle()
                    {
                        IsChoose = isChoose,
                        IPAddress = ipAddress,
                        Port = port,
                        BalanceName = i.ToString(),
                        BalanceType = BalanceType.Substring(0, BalanceType.IndexOf("*")),
                    };
                    GetIPMemo(ipModle);
                    ms.Add(ipModle);
                }
            }
            return ms;
        }

        /// <summary>
        /// 保存IP到配置文件
        /// </summary>
        /// <param name="ipLIst"></param>
        public override void SetIpToIniFile(List<IPModle> ipLIst)
        {
            string oipFile = Km_BalanceParm.FileDir + "\\sm100.ini";
            // An empty or null list deletes both files. The next GetIpByIniFile then finds neither
            // file and writes the two sample entries again.
            if (ipLIst == null || ipLIst.Count == 0)
            {
                File.Delete(DefaultIpFile);
                File.Delete(oipFile);
                return;
            }
            // Collects only the chosen addresses, joined by commas with no trailing comma. For
            // example, a list of a (chosen), b (not chosen) and c (chosen) gives "a,c".
            StringBuilder iplist = new StringBuilder();
            Km_IniFile km_initFile = new Km_IniFile(DefaultIpFile);
            string balanceType = BalanceType.Substring(0, BalanceType.IndexOf("*"));
            // Slots are renumbered 1..n from list order. Higher slots left from an earlier longer
            // list are cleared so they are not read back.
            for (int i = 0; i < ipLIst.Count; i++)
            {
                IPModle ipModel = ipLIst[i];
                km_initFile.WriteString((i + 1).ToString(), "configs", ipModel.IsChoose);
                km_initFile.WriteString((i + 1).ToString(), "IP", ipModel.IPAddress);
                km_initFile.WriteString((i + 1).ToString(), "PORT", ipModel.Port);
                SetIPMemo(ipLIst[i]);
                if (ipModel.IsChoose == "1")
                {
                    if (iplist.ToString() == "")
                    {
                        iplist.Append(ipModel.IPAddress);
                    }
                    else
                    {
                        iplist.Append("," + ipModel.IPAddress);
                    }
                }
            }
            km_initFile.WriteString("CONFIG", "IP", iplist.ToString());
            // Only the IP key is blanked. GetIpByIniFile skips sections with an empty IP, so
            // configs and PORT keys left in those sections do not come back as entries.
            for (int i = ipLIst.Count + 1; i <= 200; i++)
            {
                if (km_initFile.ReadString(i.ToString(), "IP", "") != "")
                {
                    km_initFile.WriteString(i.ToString(), "IP", "");
                }
            }
            // Refreshes the sm100.ini copy so that both file names hold the same list.
            File.Copy(DefaultIpFile, oipFile, true);
        }

        /// <summary>
        /// 寺岗SM100/SM-80直接传秤 
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public override int Balance_Trans(DataTable dt)
        {
            // A fresh result object per transfer; the same object is then updated and passed to
            // ListBalanceResult for each status line.
            BalanceResult = new RespBalanceResult();
            // Matches on the exact type text that GetIpByIniFile stores, meaning BalanceType up to
            // '*'. An entry of another scale type is never sent here.
            List<IPModle> selectBalance = Km_BalanceParm.ListIPAddress.Where(p => p.IsChoose == "1" && p.BalanceType == "0307:寺岗SM-100/SM-80直接传秤").ToList();
            // With no chosen scale of this type, the error is recorded and -1 is returned before
            // any file is written.
            if (selectBalance == null || selectBalance.Count == 0)
            {
                Messages = "0307:寺岗SM-100:未选择传秤IP信息!";
                ErrCollention(Messages);
                BalanceResult.Message = Messages; BalanceResult.Status = -1;
                ListBalanceResult(BalanceResult);
                return -1;
            }
            // exeTransAll keeps a trailing comma and goes into the INI file, while ipList has it
            // trimmed and goes to the COM call. For example, two scales give "a,b," and "a,b".
            string exeTransAll = "";
            string configash = Km_BalanceParm.FileDir + "\\sm1000307.ini";
            Km_IniFile km_initFile = new Km_IniFile(configash);
            foreach (var item in selectBalance)
            {
                exeTransAll = exeTransAll + item.IPAddress + ",";
            }
            string ipList = exeTransAll.TrimEnd(',');
            km_initFile.WriteString("CONFIG", "IP", exeTransAll);

            // Passes no scale, so the export covers every row of dt rather than the rows for one
            // scale.
            Balance_Exp(dt, null);
            // Keeps the sm100.ini copy in step with the CONFIG/IP just written.
            File.Copy(configash, Km_BalanceParm.FileDir + "\\sm100.ini", true);
            // A missing PLU file is recorded as a failed result, but the download below is still
            // attempted.
            if (!File.Exists(Km_BalanceParm.PLUFileName))
            {
                Messages = "电子称传称文件：[" + Km_BalanceParm.PLUFileName + "]不存在！";
                BalanceResult.Message = Messages; BalanceResult.Status = -1;
                ListBalanceResult(BalanceResult);
                ErrCollention(Messages);
            }
            try
            {
                // Any failure while creating the COM object or calling it lands in the catch
                // below. The catch records the message, asks that SMScale.dll be checked as
                // registered, and returns -1.
                Type type = Type.GetTypeFromCLSID(new Guid("485DBCF6-61FE-418F-909E-F89DB5C0260D"));
                SMScale cs = (SMScale)Activator.CreateInstance(type);
                cs.DownloadPLUtoScales(Km_BalanceParm.PLUFileName, ipList);
                // The status text holds one line per scale. The part before the first ':' is taken
                // as the address, and the part after "::" is taken as the code. For example, a
                // line "ip::0" reports success for ip.
                var scaleStatus = cs.GetScaleStatus();
                if (scaleStatus != "")
                {
                    string[] lines = Regex.Split(scaleStatus, "\r\n", RegexOptions.IgnoreCase);
                    for (int i = 0; i < lines.Length; i++)
                    {
                        string line = lines[i];
                        if (!string.IsNullOrWhiteSpace(line))
                        {
                            string ipString = line.Split(':')[0];
                            BalanceResult.Ip = ipString; BalanceResult.ItemCount = dt.Rows.Count.ToString();
                            ListBalanceResult(BalanceResult);
                            string status = "";
                            // If the status text contains no "::", status stays empty, and that
                            // line counts as a failure because only "0" counts as success.
                            if (scaleStatus.IndexOf("::") > 0 && lines[i].Length > 1)
                            {
                                status = Regex.Split(line, "::", RegexOptions.IgnoreCase)[1];
                            }
                            if (status != "0")
                            {
                                Messages = "[" + ipString + "]传秤失败，返回结果：" + status;
                                ErrCollention(Messages);
                                BalanceResult.Message = Messages; BalanceResult.Status = -1;
                                ListBalanceResult(BalanceResult);
                            }
                            else
                            {
                                Messages = "[" + ipString + "]传秤成功，返回结果：" + status;
                                ErrCollention(Messages);
                                BalanceResult.Message = Messages; BalanceResult.Status = 1;
                                ListBalanceResult(BalanceResult);
                            }
                        }
                    }
                }
            }
            catch (Exception ev)
            {
                Messages = "请检查是否有注册SMScale.dll！" + ev.Message;
                ErrCollention(Messages); return -1;
            }
            // Returns 1 once the COM call completes, even when some scales reported failure; those
            // failures appear only in the recorded results.
            return 1;
        }
        /// <summary>
        /// 数据转换
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        public override bool Balance_Exp(DataTable dt, IPModle mode = null)
        {
            // j counts the records placed in the current output buffer and restarts at 0 for each
            // supplier file.
            long j = 0;
            DataRow[] dt1 = GetFilterRows(dt, mode); StringBuilder strbuf = new StringBuilder(); //文件头部标题
            strbuf.Append("PLU_No,Weight_Flag,MG_Code,Unit_Price,Cost,Barcode_Format,Flag_data,Right_side_data_of_item_barcode,EAN_Code,Used_By_Date,Commodity_line1_no,Commodity_line1_character_size,Commodity_line1_name,Commodity_line2_no,Commodity_line2_character_size,Commodity_line2_name,PLU_Tare,Label1_Format,Label2_Format,Place_No,Tax_rate_no,Quantity,Quantity_Symbol_Type,Sell_By_Date,Sell_By_Time,Used_by_time,Packed_Date,Packed_Time,Special_Message_no,Ingredient_no,Special_Message_line1_no,Special_Message_line1_character_size,Special_Message_line1_name,Special_Message_line2_no,Special_Message_line2_character_size,Special_Message_line2_name,Special_Message_line3_no,Special_Message_line3_character_size,Special_Message_line3_name,Special_Message_line4_no,Special_Message_line4_character_size,Special_Message_line4_name,Special_Message_line5_no,Special_Message_line5_character_size,Special_Message_line5_name,Ingedients_line1_no,Ingedients_line1_character_size,Ingedients_line1_name,Ingedients_line2_no,Ingedients_line2_character_size,Ingedients_line2_name,Ingedients_line3_no,Ingedients_line3_character_size,Ingedients_line3_name,Ingedients_line4_no,Ingedients_line4_character_size,Ingedients_line4_name,Ingedients_line5_no,Ingedients_line5_character_size,Ingedients_line5_name\r\n");

            // Splitting the output by supplier asks for confirmation when none of the automatic,
            // DWT or GD transfer modes is on. The split only happens when the user presses OK;
            // otherwise it falls back to a single file.
            if (Km_BalanceParm.FileBySup == "1")//按供应商分文件输出商品
            {
                // The dialog defaults to Cancel (Button2). When any of the automatic, DWT or GD
                // modes is on, no dialog appears and Cancel is assumed, so a single file is
                // written.
                var curr = (Km_BalanceParm.AutoTrans != "1" && Km_BalanceParm.DWT_Trans != "1" && Km_BalanceParm.GD_Trans != "1") ? System.Windows.Forms.MessageBox.Show("直传秤不应按供应商分文件，是否强制分文件？", "提示信息", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button2) : System.Windows.Forms.DialogResult.Cancel;
                if (Km_BalanceParm.AutoTrans != "1" && curr == System.Windows.Forms.DialogResult.OK && Km_BalanceParm.DWT_Trans != "1" && Km_BalanceParm.GD_Trans != "1")//自动传秤时供应商分文件不生效。
                {
                    var sup_no1 = "";
                    string sup_no2;
                    string supFileName = "";
                    // The base name is the part before the dot, e.g. "C:\\plu.csv" gives
                    // "C:\\plu".
                    string filename = Km_BalanceParm.PLUFileName.Substring(0, Km_BalanceParm.PLUFileName.LastIndexOf("."));
                    string fileEx = Km_BalanceParm.PLUFileName.Substring(Km_BalanceParm.PLUFileName.LastIndexOf("."), Km_BalanceParm.PLUFileName.Length - Km_BalanceParm.PLUFileName.LastIndexOf("."));
                    long j1 = 1;
                    // Rows are sorted by sup_no and then item_subno, so each supplier's rows are
                    // contiguous. When sup_no changes after at least one row, the buffer is
                    // written to base + previous sup_no + extension. For example, "C:\\plu.csv"
                    // with supplier 001 gives "C:\\plu001.csv". j1 counts the files written.
                    foreach (DataRow row in dt.Select("1=1", "sup_no, item_subno"))
                    {
                        sup_no2 = row["sup_no"].ToString();
                        if (sup_no2 != sup_no1 && j != 0)
                        {
                            supFileName = filename + sup_no1 + fileEx;
                            Writefile(supFileName, strbuf.ToString());
                            strbuf = new StringBuilder(); //文件头部标题
                            sup_no1 = sup_no2;
                            j1 = j1 + 1;
                            j = 0;
                        }
                        sup_no1 = sup_no2;
                        j = j + 1;
                        strbuf.AppendLine(ItemtoStr(row, j));
                    }
                    // Writes the last supplier's rows, which the loop leaves in the buffer because
                    // no further change of sup_no follows them.
                    supFileName = filename + sup_no1 + fileEx;
                    Writefile(supFileName, strbuf.ToString());
                    Messages = "已经成功导出商品文件到" + filename + "[" + j1 + "个供应商]" + fileEx + "文件";
                    ErrCollention(Messages);
                }
                else
                {
                    // ItemtoStr returns an empty string for rows not marked for transfer, and
                    // those rows are skipped, so j counts only written records.
                    foreach (DataRow item in dt.Rows)
                    {
                        var data = ItemtoStr(item, j);
                        if (data.Length > 0)
                        {
                            j = j + 1;
                            strbuf.AppendLine(data);
                        }
                    }
                    Writefile(Km_BalanceParm.PLUFileName, strbuf.ToString());
                }
            }
            else
            {
                // Same export as the fallback branch above: one file at PLUFileName, holding the
                // header and every row marked for transfer.
                foreach (DataRow item in dt.Rows)
                {
                    var data = ItemtoStr(item, j);
                    if (data.Length > 0)
                    {
                        j = j + 1;
                        strbuf.AppendLine(data);
                    }
                }
                Writefile(Km_BalanceParm.PLUFileName, strbuf.ToString());
            }
            return true;
        }
        /// <summary>
        /// Maps a numeric status code, given as text, to its message. A code with no case, such as
        /// "-5" or any positive value, gives an empty string.
        /// </summary>
        public string ErroCode(String code)
        {
            var code1 = "";
            switch (code)
            {
                case "0":
                    code1 = "成功！";
                    break;
                case "-1":
                    code1 = "打开文件错误！";
                    break;

                case "-2":
                    code1 = "读文件错误！";
                    break;

                case "-3":
                    code1 = "写文件错误！";
                    break;

                case "-4":
                    code1 = "初始化错误！";
                    break;

                case "-6":
                    code1 = "网络读错误！";
                    break;

                case "-7":
                    code1 = "网络写错误！";
                    break;

                case "-8":
                    code1 = "机器读错误！";
                    break;

                case "-9":
                    code1 = "机器写错误！";
                    break;

                case "-10":
                    code1 = "机器上无记录！";
                    break;

                case "-11":
                    code1 = "机器上无空间！";
                    break;

                case "-12":
                    code1 = "机器未定义错误！";
                    break;

                case "-13":
                    code1 = "参数错误！";
                    break;

                case "-14":
                    code1 = "文件数据错误！";
                    break;
            }
            return code1;
        }

        /// <summary>
        /// 格式化导出
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public string ItemtoStr(DataRow item, Int64 j)
        {
            // Only rows with auto_flag "1" produce a record; every other row gives an empty
            // string, which the callers treat as "skip".
            if (item["auto_flag"].ToString() != "1")
            {
                return "";
            }
            StringBuilder sb = new StringBuilder();
            sb.Append(item["item_subno"].ToString() + ",");
            // Inverts the flag: weighing "1" becomes "0" in Weight_Flag, and any other value
            // becomes "1".
            sb.Append((item["weighing"].ToString() == "1" ? "0" : "1") + ",");
            sb.Append("997,");
            string salePrice;
            // The special price is used only when Km_BalanceParm.SpecPrice is "1" and spec_price
            // is nonzero; otherwise sale_price is used. Either price is rounded to two decimals,
            // so 3.5 is written as "3.50".
            if (item["spec_price"] == null || Km_ConverHelper.ToDecimal(item["spec_price"]) == 0 || Km_BalanceParm.SpecPrice != "1")
            {
                salePrice = Math.Round(Km_ConverHelper.ToDecimal(item["sale_price"]), 2).ToString("#######0.00");
            }
            else
            {
                salePrice = Math.Round(Km_ConverHelper.ToDecimal(item["spec_price"]), 2).ToString("#######0.00");
            }
            sb.Append(salePrice + ",");
            string freshno;
            // With Export18 on, Flag_data becomes FreshNo followed by the item code. Otherwise
            // FreshNo alone is used.
            if (Km_BalanceParm.Export18 == "1")
            {
                freshno = Km_BalanceParm.FreshNo + item["item_subno"].ToString();
            }
            else
            {
                freshno = Km_BalanceParm.FreshNo;
            }
            // Leaves Cost and Barcode_Format empty, puts freshno in Flag_data and "0" in the
            // right-side field, and builds EAN_Code as the item code followed by five zeros. For
            // example, item "123" gives "12300000".
            sb.Append(",," + freshno + ",0," + item["item_subno"].ToString() + "00000,");
            // An empty valid_days is written as 0 in Used_By_Date.
            if (item["valid_days"].ToString().Length > 0)
            {
                sb.Append(Convert.ToUInt64(item["valid_days"]).ToString("#0") + ",");
            }
            else
            {
                sb.Append(Convert.ToUInt64(0).ToString("#0") + ",");
            }
            string fieldname;
            if (Km_BalanceParm.FullName == "1")
            {
                fieldname = item["item_name"].ToString();
            }
            else
            {
                fieldname = item["item_subname"].ToString();
            }
            sb.Append("1,," + fieldname.Replace(",", "，") + ",");
            sb.Append(",,,,17,,,,,,,,,,,,," + item["other2"].ToString().Replace(",", "，") + ",,,,,,,,,,,,,,,,,,,,,,,,,,,,,");
            sb.Append("\n");
            return sb.ToString();
        }
    }
}
