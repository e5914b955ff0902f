/*
 * Sends products to networked scales by exporting selected rows to plu_import.csv and running
 * digicon.exe once with a comma-separated list of scale hosts. GetIpByIniFile reads the scale list
 * from sm1200309.ini. When that file is missing, it copies sm120.ini into place or writes default
 * sections. It accepts either a CONFIG IP list or numbered per-scale sections, while
 * SetIpToIniFile always writes the numbered form. Balance_Trans reshapes rows through
 * DataTable_Exp, pings each chosen scale and runs the tool. It then reports per-scale outcomes
 * from the succeeded and failed log files found in FileDir afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using veltaren.Model;

namespace veltaren.TelvaTo
{
    /// <summary>
    /// 寺岗SM-120/SM110 直接传秤
    /// 需要digicon.exe接口
    /// 支持IP多IP 传秤
    /// </summary>
    public class Km_Sm120 : VeltaRenlass
    {
        //直接传
        public static string BalanceType = ("0309:寺岗SM-120/SM110直接传秤*Km_Sm120");
        /// <summary>
        /// 配置初始化
        /// </summary>
        public override void IniDefaultStr()
        {
            //秤体编号配置(不能重复)
            DefaultIpFile = Km_BalanceParm.FileDir + @"\sm1200309.ini";
            //秤类型配置
            AllIpFile = Km_BalanceParm.FileDir + @"\ScaleAddress0309.ini";
            //默认PLU
            DefaultPlu = Km_BalanceParm.FileDir + @"\plu.txt";
            //配置摘要
            DefaultMemo = "本款秤支持直接传秤，配置文件" + DefaultIpFile;
            //设置摘要
            DefaultNotes = "确保程序目录下存在digicon.exe，正确设置IP地址即可。";
            ShowIniFile = false;
        }

        public override List<IPModle> GetIpByIniFile()
        {
            // Bound to DefaultIpFile before the file may exist, so the default writes below create
            // it at that path.
            Km_IniFile iniFile1 = new Km_IniFile(DefaultIpFile);
            //读取【000】项下所有项名、项值
            List<IPModle> ipList = new List<IPModle>();
            string balanDir = Km_BalanceParm.FileDir + @"\sm120.ini";
            // A legacy sm120.ini is copied in only when the type-specific file is missing;
            // overwrite is false, so an existing file is never replaced.
            if (!File.Exists(DefaultIpFile) && File.Exists(balanDir))
            {
                File.Copy(balanDir, DefaultIpFile, false);
            }

            //下列内容主要用于初始化 ini文件（初始化就是直接写入默认的东西）
            if (!File.Exists(DefaultIpFile))
            {
                //本款秤支持直接传秤，需要设置ip, 不支持商品删除操作
                iniFile1.WriteString("CONFIG", "version", "1");

                // The defaults are a CONFIG version key plus two numbered sections. The second is
                // flagged '2', which is not '1', so it reads back as not chosen. PORT holds the
                // text 'sm120', which Balance_Trans appends to the host as 'host:sm120'.
                iniFile1.WriteString("1", "configs", "1");
                iniFile1.WriteString("1", "PORT", "sm120");//端口
                iniFile1.WriteString("1", "IP", "192.168.252.123");

                iniFile1.WriteString("2", "configs", "2");
                iniFile1.WriteString("2", "PORT", "sm120");//端口
                iniFile1.WriteString("2", "IP", "192.168.252.124"); ;
               
            }
            if (File.Exists(DefaultIpFile))
            {
                //直接设置符合原始的规则
                String configIPs = iniFile1.ReadStringByFile(DefaultIpFile, "CONFIG", "IP", "");
                //标准设置,可以设置IP、端口，需要这分隔
                string[] balanceIPs = configIPs.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                // A CONFIG IP list, when present, takes priority over numbered sections. For
                // example, 'hostA, hostB:7000' yields two chosen entries named 1 and 2: hostA with
                // port 'sm120' and hostB with port 7000.
                if (balanceIPs.Length > 0)
                {
                    for (int i = 0; i < balanceIPs.Length; i++)
                    {
                        string ip = balanceIPs[i].ToString().Trim();
                        // RemoveEmptyEntries drops empty pieces, but a piece of only spaces trims
                        // to empty and stops the loop, so any entries after it are ignored.
                        if (ip == "")
                        {
                            break;
                        }
                        IPModle iPModle = new IPModle() { IsChoose = "1", IPAddress = ip, BalanceName = (i + 1).ToString(), Port = "sm120" };
                        //端口通过:区分
                        if (ip.Contains(":"))
                        {
                            // Only the first two ':'-separated parts are used, as host and port.
                            iPModle.IPAddress = ip.Split(':')[0];
                            iPModle.Port = ip.Split(':')[1];
                        }

                        GetIPMemo(iPModle);
                        ipList.Add(iPModle);
                    }

                    //加载配置内容
                    var ipStr = new System.IO.StreamReader(DefaultIpFile);
                    // IpIniStr receives the raw file text only in this CONFIG-list branch.
                    IpIniStr = ipStr.ReadToEnd();
                    ipStr.Close();
                }
                else
                {

                    //旧格式
                    for (int i = 1, j = 200; i <= j; i++)
                    {
                        // In the numbered form, sections 1 to 200 are probed and gaps are skipped.
                        // Here configs defaults to '0', so an entry without it is not chosen, and
                        // a missing PORT falls back to 'sm120'. BalanceType is set only in this
                        // branch.
                        string strIp = iniFile1.ReadString(i.ToString(), "IP", "");
                        string configs = iniFile1.ReadString(i.ToString(), "configs", "0");
                        if (strIp == "")
                        {
                            continue;
                        }
                        IPModle iPModle = new IPModle() { IsChoose = configs, IPAddress = strIp, Port = iniFile1.ReadString(i.ToString(), "PORT", "sm120"), BalanceName = i.ToString(), BalanceType = BalanceType.Substring(0, BalanceType.IndexOf("*")) };
                        GetIPMemo(iPModle);
                        ipList.Add(iPModle);
                    }

                }
            }
            return ipList;
        }

        /// <summary>
        /// 保存秤体IP地址
        /// </summary>
        /// <param name="ipLIst"></param>
        public override void SetIpToIniFile(List<IPModle> ipLIst)
        {
            // A null or empty list deletes the file outright; the next GetIpByIniFile then copies
            // sm120.ini again or writes the defaults.
            if (ipLIst == null || ipLIst.Count == 0)
            {
                File.Delete(DefaultIpFile);
                return;
            }
            // The file is deleted and only numbered sections are written back, so a former CONFIG
            // IP list disappears and the next read takes the numbered branch. Entries are
            // renumbered 1..n in list order.
            File.Delete(DefaultIpFile);
            Km_IniFile iniFile1 = new Km_IniFile(DefaultIpFile);

            //标准设置方式
            for (int i = 0; i < ipLIst.Count; i++)
            {
                IPModle iPModle = ipLIst[i];
                iniFile1.WriteString((i + 1).ToString(), "configs", iPModle.IsChoose);
                iniFile1.WriteString((i + 1).ToString(), "IP", iPModle.IPAddress);
                iniFile1.WriteString((i + 1).ToString(), "PORT", iPModle.Port);
                SetIPMemo(iPModle);
            }
        }

        /// <summary>
        /// 传秤处理
        /// </summary>
        /// <param name="dt">传入数据行集合</param>
        /// <returns></returns>
        public override int Balance_Trans(DataTable dt)
        {
            string excelName = "";
          
            // An empty reshaped table aborts with -1 before any file or process work; this message
            // is not passed to ErrCollention.
            DataTable aimDT = DataTable_Exp(dt);

            if (aimDT == null || aimDT.Rows.Count == 0)
            {
                this.Messages = "没有数据需要传秤!";
                return -1;
            }
               
            // DatatableToCSVFile writes plu_import.csv in FileDir; excelName is filled by the call
            // and shown in the failure message.
            if (DatatableToCSVFile(aimDT, Km_BalanceParm.FileDir + @"\" + "plu_import.csv", ref excelName))
            {
                StringBuilder sb = new StringBuilder("");
                if (!File.Exists(Km_BalanceParm.FileDir + @"\digicon.exe"))
                {
                    Messages = ("digicon.exe不存在系统请检查!");
                    //记录异常日志
                    ErrCollention(Messages);
                    return -1;
                }
                // Earlier result logs are removed so that the logs read after the run cannot come
                // from a previous transfer.
                File.Delete(Km_BalanceParm.FileDir + @"\digicon_detail.log");
                File.Delete(Km_BalanceParm.FileDir + @"\digicon_failed_scale.log");
                File.Delete(Km_BalanceParm.FileDir + @"\digicon_result.log");
                File.Delete(Km_BalanceParm.FileDir + @"\digicon_succeeded_scale.log");

                for (int i = 0; i < Km_BalanceParm.ListIPAddress.Count; i++)
                {
                    // Only chosen entries are considered. Each one is pinged first, and an
                    // unreachable scale is logged and left out of the host list instead of failing
                    // the whole transfer.
                    if (Km_BalanceParm.ListIPAddress[i].IsChoose == "1")
                    {
                        string IP = Km_BalanceParm.ListIPAddress[i].IPAddress;
                        //请先ping ip地址一次
                        if (!this.PingIp(IP))
                        {
                            Messages = $"[{IP}]ping不通,传称操作跳过此称！";
                            //记录异常日志
                            ErrCollention(Messages);
                            Km_Log.WriteLog($"[{IP}]ping不通,,传称操作跳过此称！", "", null);
                            continue;
                        }
                        // With a port the piece becomes 'host:port'. Every piece is followed by a
                        // comma that TrimEnd strips at the end, so two reachable scales give
                        // 'hostA:sm120,hostB:sm120'.
                        if (Km_BalanceParm.ListIPAddress[i].Port.Length > 0)
                        {
                            sb.Append(IP + ":" + Km_BalanceParm.ListIPAddress[i].Port);
                        }
                        else
                        {
                            sb.Append(IP);
                        }
                        sb.Append(',');

                    }
                }
                //去除最后一个[,]
                string IP2 = sb.ToString().TrimEnd(',');

                Km_Log.WriteLog("组装传秤的ip:" + IP2, "", null);
                // With no reachable chosen scale the method returns -1 without starting the tool.
                if (IP2.Length <= 0)
                {
                    return -1;
                }

                //由于保存对应秤的日志是按照传入的先后 记录的，所以现在使用直接跳转目录执行
                Directory.SetCurrentDirectory(Km_BalanceParm.FileDir);
                // The command line uses the relative names digicon.exe, plu_template.json and
                // plu_import.csv, and the current directory is set to FileDir first and left there
                // after return. A result above zero counts as completed; anything else is reported
                // as a timeout.
                if (RunExeByProcess("digicon.exe", "-P -s " + IP2 + " -m plu_template.json -i plu_import.csv", "", true, true) > 0)
                {
                    if (File.Exists(Km_BalanceParm.FileDir + @"\digicon_failed_scale.log"))
                    {
                        // '\r' becomes a space and the text is split on '\n', so a CRLF log gives
                        // one entry per line. Each non-empty line is trimmed and recorded as one
                        // failed scale.
                        string[] failList = File.ReadAllText(Km_BalanceParm.FileDir + @"\digicon_failed_scale.log").Replace('\r', ' ').Split('\n');
                        for (int i = 0; i < failList.Length; i++)
                        {
                            if (failList[i].Length > 0)
                            {
                                this.Messages = "[" + failList[i].Trim(' ') + "]传秤失败!";
                                //记录异常日志
                                ErrCollention(Messages);
                            }
                        }
                    }
                    if (File.Exists(Km_BalanceParm.FileDir + @"\digicon_succeeded_scale.log"))
                    {
                        // Same parsing as the failed log; each non-empty line is recorded as one
                        // scale that succeeded.
                        string[] failList = File.ReadAllText(Km_BalanceParm.FileDir + @"\digicon_succeeded_scale.log").Replace('\r', ' ').Split('\n');
                        for (int i = 0; i < failList.Length; i++)
                        {
                            if (failList[i].Length > 0)
                            {
                                this.Messages = "[" + failList[i].Trim(' ') + "]传秤成功!";
                                //记录日志
                                ErrCollention(Messages);
                            }
                        }
                    }

                }
                else
                {
                    // After a timeout the method still falls through to return 1.
                    Messages = "传秤超时，请称上检查是否传秤成功!";
                    //记录异常日志
                    ErrCollention(Messages);
                }
            }
            else
            {
                Messages = "导出CSV格式失败:" + excelName;
                //记录异常日志
                ErrCollention(Messages);
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// 协助函数
        /// </summary>
        /// <param name="dtsoucre"></param>
        /// <returns></returns>
        public DataTable DataTable_Exp(DataTable dtsoucre)
        {
            // Builds a fixed 31-column table in the layout later written to the CSV. vip_price is
            // never assigned, so it stays empty in every row.
            DataTable outDT = new DataTable();
            outDT.Columns.Add(new DataColumn("item_no", typeof(string)));
            outDT.Columns.Add(new DataColumn("item_subno", typeof(string)));
            outDT.Columns.Add(new DataColumn("item_name", typeof(string)));
            outDT.Columns.Add(new DataColumn("item_name1", typeof(string)));
            outDT.Columns.Add(new DataColumn("item_name2", typeof(string)));
            outDT.Columns.Add(new DataColumn("item_name3", typeof(string)));
            outDT.Columns.Add(new DataColumn("sale_price", typeof(decimal)));
            outDT.Columns.Add(new DataColumn("weighing", typeof(string)));
            outDT.Columns.Add(new DataColumn("item_flag", typeof(string)));
            outDT.Columns.Add(new DataColumn("code_layout", typeof(string)));
            outDT.Columns.Add(new DataColumn("valid_days", typeof(Int64)));
            outDT.Columns.Add(new DataColumn("sale_days", typeof(Int64)));
            outDT.Columns.Add(new DataColumn("pack_days", typeof(Int64)));
            outDT.Columns.Add(new DataColumn("lable_layout", typeof(string)));
            outDT.Columns.Add(new DataColumn("group_no", typeof(string)));
            outDT.Columns.Add(new DataColumn("other1", typeof(string)));
            outDT.Columns.Add(new DataColumn("other2", typeof(string)));
            outDT.Columns.Add(new DataColumn("other3", typeof(string)));
            outDT.Columns.Add(new DataColumn("other4", typeof(string)));
            outDT.Columns.Add(new DataColumn("other5", typeof(string)));
            outDT.Columns.Add(new DataColumn("other6", typeof(string)));
            outDT.Columns.Add(new DataColumn("other7", typeof(string)));
            outDT.Columns.Add(new DataColumn("other8", typeof(string)));
            outDT.Columns.Add(new DataColumn("other9", typeof(string)));
            outDT.Columns.Add(new DataColumn("other10", typeof(string)));
            outDT.Columns.Add(new DataColumn("e2code", typeof(string)));
            outDT.Columns.Add(new DataColumn("review_flag", typeof(string)));
            outDT.Columns.Add(new DataColumn("review_data", typeof(string)));
            outDT.Columns.Add(new DataColumn("price_flag", typeof(string)));
            outDT.Columns.Add(new DataColumn("unit_no", typeof(string)));
            outDT.Columns.Add(new DataColumn("vip_price", typeof(decimal)));
            DataRow dtRow;
            string itemNo = "";
            string weightFlag = "";
            string itemFlag = "";
            decimal PLUPrice = decimal.Zero;
            itemFlag = Km_BalanceParm.FreshNo;

            Regex regex = new Regex(@"^[0-9]+$");
            // item_flag comes from FreshNo when that is all digits. Otherwise '21' is used,
            // including when FreshNo is empty, because the pattern needs at least one digit.
            if (!regex.Match(Km_BalanceParm.FreshNo).Success)
            {
                itemFlag = "21";
            }

            // Ingredient text is split into the other1..other10 columns only when the source table
            // has an item_component column.
            bool hasComponent = false;
            if (dtsoucre.Columns.Contains("item_component"))
            {
                hasComponent = true;
            }

            if (Km_BalanceParm.Export18 == "1")
            {
                Km_IniFile iniFile = new Km_IniFile(Km_BalanceParm.FileDir + @"\balance.ini");
                string barType = iniFile.ReadString("app_env", "code_layout", "25");
            }
            foreach (DataRow dr in dtsoucre.Rows)
            {

                // item_subno, not item_no, becomes both the output item_no and item_subno. It must
                // be 1 to 5 digits, so '00123' passes while '123456' and '12A' are skipped.
                itemNo = NulltoStr(dr["item_subno"].ToString());
                //只允许数字 5位以内
                if (!regex.Match(itemNo).Success || itemNo.Length > 5)
                {
                    continue;
                }

                // Only rows with auto_flag '1' are exported.
                if (dr["auto_flag"].ToString() == "1")
                {
                    dtRow = outDT.NewRow();
                    dtRow["item_no"] = itemNo;
                    dtRow["item_subno"] = itemNo;
                    dtRow["item_name"] = NulltoStr(dr["item_name"].ToString());
                    dtRow["item_name1"] = "";
                    dtRow["item_name2"] = "";
                    dtRow["item_name3"] = "";
                    //销售价exp
                    PLUPrice = Km_ConverHelper.ToDecimal(dr["spec_price"]);
                    // Here spec_price wins unless it is zero or SpecPrice is exactly '0', so any
                    // other SpecPrice value, not only '1', keeps a non-zero special price.
                    if (PLUPrice == decimal.Zero || Km_BalanceParm.SpecPrice == "0")
                    {
                        PLUPrice = Km_ConverHelper.ToDecimal(dr["sale_price"]);
                    }
                    dtRow["sale_price"] = PLUPrice;

                    // weighing '1' maps to '0', and any other value maps to '1'.
                    weightFlag = NulltoStr(dr["weighing"].ToString()) == "1" ? "0" : "1";//计重标记
                    dtRow["weighing"] = weightFlag;
                    dtRow["item_flag"] = itemFlag;
                    // An empty bartype gives layout '5'.
                    dtRow["code_layout"] = dr["bartype"].ToString() == "" ? "5" : dr["bartype"].ToString();

                    // valid_days is capped at 360: 400 becomes 360 and 30 stays 30.
                    if (Km_ConverHelper.ToInt64(dr["valid_days"]) > 360)
                    {
                        dtRow["valid_days"] = 360;//保质天数
                    }
                    else
                    {
                        dtRow["valid_days"] = Km_ConverHelper.ToInt64(dr["valid_days"]);//保质天数
                    }

                    dtRow["sale_days"] = 0;
                    dtRow["pack_days"] = 0;
                    dtRow["lable_layout"] = "17";
                    dtRow["group_no"] = "181";
                    if (hasComponent)
                    {
                        //根据配料拆分进行插入[25个字符为一组]
                        int divided = 25;
                        //多余换行符
                        string itemComponent = dr["item_component"].ToString().Replace("\r", "").Replace("\n", "");
                        // Ingredient text, with line breaks removed, is cut into 25-character
                        // pieces across other1..other10. For example, 60 characters fill other1
                        // and other2 with 25 each and other3 with 10, and the rest get ''. At most
                        // 250 characters fit; anything beyond is dropped.
                        for (int ii = 1; ii <= 10; ii++)
                        {
                            if (itemComponent.Length > 0)
                            {
                                dtRow["other" + ii.ToString()] = itemComponent.Length >= divided ? itemComponent.Substring(0, divided) : itemComponent.Substring(0, itemComponent.Length);
                                if (itemComponent.Length > divided)
                                {
                                    itemComponent = itemComponent.Substring(divided, itemComponent.Length - divided);
                                }
                                else
                                {
                                    itemComponent = "";
                                }
                            }
                            else
                            {
                                dtRow["other" + ii.ToString()] = "";
                            }
                        }
                    }
                    else
                    {
                        // Without an item_component column all ten text columns are blank.
                        dtRow["other1"] = "";
                        dtRow["other2"] = "";
                        dtRow["other3"] = "";
                        dtRow["other4"] = "";
                        dtRow["other5"] = "";
                        dtRow["other6"] = "";
                        dtRow["other7"] = "";
                        dtRow["other8"] = "";
                        dtRow["other9"] = "";
                        dtRow["other10"] = "";
                    }
                    dtRow["e2code"] = "";
                    dtRow["review_flag"] = "0";
                    dtRow["review_data"] = "";
                    dtRow["price_flag"] = "1";
                    // unit_no is 'ITF' when Export18 is '1', otherwise 'EAN'.
                    if (Km_BalanceParm.Export18 == "1")
                    {
                        dtRow["unit_no"] = "ITF";
                    }
                    else
                    {
                        dtRow["unit_no"] = "EAN";
                    }
                    outDT.Rows.Add(dtRow);
                }
            }
            return outDT;
        }



        /// <summary>
        /// obj转字符串
        /// </summary>
        /// <param name="str">传入值</param>
        /// <returns></returns>
        public string NulltoStr(string str)
        {
            // Returns the input, or an empty string for null.
            if (str == null)
            {
                return "";
            }
            else
            {
                return str;
            }
        }
    }
}
