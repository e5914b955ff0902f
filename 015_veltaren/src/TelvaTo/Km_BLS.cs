/*
 * Sends product data to barcode scales through an external SDK program, and keeps the scale
 * address list in an INI file. GetIpByIniFile writes a sample INI with two numbered sections when
 * the file is missing, then reads sections 1 to 200 into IPModle entries and rewrites the CONFIG
 * list of chosen addresses. SetIpToIniFile rebuilds the INI from a list. Balance_Trans checks the
 * configuration and the SDK files. It then sends all rows to every reachable chosen scale in one
 * SDK run, or sends filtered rows scale by scale. WriteTransData turns rows into tab-separated
 * BLSTranData lines, runs the SDK executable and reads the outcome from the SDK's INI RESULT
 * section.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using veltaren.Model;

namespace veltaren.TelvaTo
{
    /// <summary>
    /// Scale driver for one model, identified by BalanceType. The results, logging, ping and row
    /// filtering it uses come from the VeltaRenlass members it calls.
    /// </summary>
    public class Km_BLS : VeltaRenlass
    {
        /// <summary>
        /// The part before "*" becomes the BalanceType label of each IPModle entry read here.
        /// Balance_Trans filters chosen scales by this same label written out literally, so the two
        /// texts must be changed together.
        /// </summary>
        public static string BalanceType = "2001:佰伦斯条码秤V1*Km_BLS";

        public override void IniDefaultStr()
        {
            //以下三个变量，必须重载编辑！给单称及联机使用
            DefaultIpFile = Km_BalanceParm.FileDir + "\\BLS.ini";
            // Left empty. Addresses for this model are read from and written to DefaultIpFile by
            // the methods below.
            AllIpFile = "";
            DefaultPlu = "";
            //以下两个(可变)：使用说明及接口说明
            DefaultMemo = "本款秤支持直接传秤，配置文件 " + this.DefaultIpFile;
            DefaultNotes = "请将厂家提供的SDK文件夹【BLS SDK】放置于本程序目录下！";
        }
        #region IP地址
        /// <summary>
        /// 从ini中返回ip地址
        /// </summary>
        /// <returns></returns>
        public override List<IPModle> GetIpByIniFile()
        {
            Km_IniFile km_IniFile = new Km_IniFile(this.DefaultIpFile);
            List<IPModle> res = new List<IPModle>();
            // When the INI is missing, a sample is written: a CONFIG list, version 1, and two
            // numbered sections that are both chosen. This gives the read loop below entries to
            // return.
            if (!File.Exists(this.DefaultIpFile)) //不存在时 生成一份文件
            {
                km_IniFile.WriteString("CONFIG", "IP地址", "192.168.252.123,192.168.252.124");
                km_IniFile.WriteString("CONFIG", "version", "1");
                km_IniFile.WriteString("1", "configs", "1");
                km_IniFile.WriteString("1", "IP", "192.168.252.123");
                km_IniFile.WriteString("2", "configs", "2");
                km_IniFile.WriteString("2", "IP", "192.168.252.124");
            }
            else
            {
                // A file that already has a CONFIG address list but no version key is stamped
                // version 1. No other key is changed.
                if (km_IniFile.ReadString("CONFIG", "version", "0") == "0" && km_IniFile.ReadString("CONFIG", "IP地址", "") != "")
                { //升级版本号
                    km_IniFile.WriteString("CONFIG", "version", "1");
                }
            }
            if (File.Exists(this.DefaultIpFile)) //存在时
            {
                // Sections are named "1" to "200" and each index is probed on its own, so gaps are
                // allowed. A scale stored in section 201 or higher is never read.
                int cnt = 200;
                var label_bal = BalanceType.Substring(0, BalanceType.IndexOf("*"));
                StringBuilder sb = new StringBuilder();
                for (int i = 1; i <= cnt; i++) //遍历
                {
                    var ip = km_IniFile.ReadString(i.ToString(), "IP");
                    // The configs key holds the chosen flag. It defaults to "0" when absent, so a
                    // section without it comes back unchosen.
                    var ischoose = km_IniFile.ReadString(i.ToString(), "configs", "0");
                    if (ip != "")
                    {
                        var tMode = new IPModle
                        {
                            IsChoose = ischoose,
                            IPAddress = ip,
                            BalanceName = i.ToString(),
                            BalanceType = label_bal
                        };
                        GetIPMemo(tMode);
                        res.Add(tMode);
                        // Chosen addresses are joined with commas in section order. For example,
                        // sections 1 and 3 chosen with addresses a and c give "a,c".
                        if (ischoose == "1") //勾选之后  拼接上去
                        {
                            if (sb.ToString() == "")
                            {
                                sb.Append(ip);
                            }
                            else
                            {
                                sb.Append("," + ip);
                            }
                        }
                    }
                }
                // The joined list is written back on every read. If every scale is unchecked, the
                // list becomes empty and Balance_Trans then refuses to send.
                km_IniFile.WriteString("CONFIG", "IP地址", sb.ToString());
            }
            return res;
        }
        /// <summary>
        /// 将IP设置到配置文件
        /// </summary>
        /// <param name="ipLIst"></param>
        public override void SetIpToIniFile(List<IPModle> ipLIst)
        {
            // A null or empty list deletes the INI, so the next GetIpByIniFile call writes the
            // two-section sample again.
            if (ipLIst == null || ipLIst.Count == 0)
            {
                File.Delete(this.DefaultIpFile);
                return;
            }
            // Deleting first removes sections left over from a longer earlier list. Entries are
            // renumbered from 1 in list order, and only the chosen flag and the address are stored
            // for each one.
            File.Delete(this.DefaultIpFile);
            Km_IniFile km_IniFile = new Km_IniFile(this.DefaultIpFile);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < ipLIst.Count; i++)
            {
                var tMode = ipLIst[i];
                km_IniFile.WriteString((i + 1).ToString(), "configs", tMode.IsChoose);
                km_IniFile.WriteString((i + 1).ToString(), "IP", tMode.IPAddress);

                SetIPMemo(tMode);
                if (tMode.IsChoose == "1") //勾选之后  拼接上去
                {
                    if (sb.ToString() == "")
                    {
                        sb.Append(tMode.IPAddress);
                    }
                    else
                    {
                        sb.Append("," + tMode.IPAddress);
                    }
                }
            }
            // The CONFIG list holds the chosen addresses in list order, joined with commas as in
            // GetIpByIniFile.
            km_IniFile.WriteString("CONFIG", "IP地址", sb.ToString());
        }
        #endregion

        #region 直接传
        public override int Balance_Trans(DataTable dt)
        {
            string inifile = Km_BalanceParm.FileDir + "\\BLS.ini";
            string muaexefile = Km_BalanceParm.FileDir + "\\BLS SDK\\MUABLS.exe";
            string meainifile = Km_BalanceParm.FileDir + "\\BLS SDK\\BLSConfig.ini";
            this.BalanceResult = new RespBalanceResult();
            Km_IniFile km_IniFile = new Km_IniFile(inifile);
            // This only confirms that some chosen address is recorded in the INI. The scales
            // actually sent to come from Km_BalanceParm.ListIPAddress below.
            var ip = km_IniFile.ReadString("CONFIG", "IP地址", "0.0.0.0");
            if (ip == "" || ip == "0.0.0.0")
            {
                this.Messages = "秤IP地址 配置错误!";
                this.ErrCollention(this.Messages);
                this.BalanceResult.Message = this.Messages;
                this.BalanceResult.Status = -1;
                this.ListBalanceResult(BalanceResult);
                return -1;
            }
            // Both SDK files must exist before anything is written. Each missing file is recorded
            // in BalanceResult and makes the method return -1.
            if (!File.Exists(muaexefile))
            {
                this.Messages = "缺失传秤关键文件 " + muaexefile;
                this.ErrCollention(this.Messages);
                this.BalanceResult.Message = this.Messages;
                this.BalanceResult.Status = -1;
                this.ListBalanceResult(BalanceResult);
                return -1;
            }
            if (!File.Exists(meainifile))
            {
                this.Messages = "缺失传秤关键文件 " + meainifile;
                this.ErrCollention(this.Messages);
                this.BalanceResult.Message = this.Messages;
                this.BalanceResult.Status = -1;
                this.ListBalanceResult(BalanceResult);
                return -1;
            }
            // Chosen entries of this model. The literal label must equal the prefix of BalanceType
            // before "*".
            var strArray = Km_BalanceParm.ListIPAddress.Where(p => p.IsChoose == "1" && p.BalanceType == "2001:佰伦斯条码秤V1").ToList();
            //多台秤且均未设置筛选条件时，合并传输
            if (strArray.Count > 1)
            {
                // The combined path is taken only when no chosen scale has supplier, class and
                // department all set. A single scale with all three set sends every scale through
                // the per-scale loop instead.
                if (strArray.Where(p => !string.IsNullOrEmpty(p.SupNo) && !string.IsNullOrEmpty(p.ClassNo) && !string.IsNullOrEmpty(p.DeptNo)).Count() == 0)
                {
                    string ipStr = "";
                    foreach (var IP in strArray)
                    {
                        // An unreachable scale is reported as a failed result and left out of the
                        // combined address list.
                        if (!PingIp(IP.IPAddress))
                        {
                            this.Messages = "佰伦斯条码秤:IP[" + IP.IPAddress + "]连接失败!";
                            this.ErrCollention(this.Messages);
                            this.BalanceResult.Message = this.Messages;
                            this.BalanceResult.Status = -1;
                            this.ListBalanceResult(BalanceResult);
                            continue;
                        }
                        ipStr += IP.IPAddress + ",";
                    }
                    // When no scale answered the ping, the method still returns 1 with Status 1,
                    // after listing a failure result for each scale.
                    if (ipStr == "")
                    {
                        this.BalanceResult.Status = 1;
                        this.ListBalanceResult(BalanceResult);
                        return 1;
                    }
                    ipStr = ipStr.TrimEnd(',');
                    Km_IniFile km_ini = new Km_IniFile(meainifile);
                    // The SDK takes its targets from SETTING IPAddress. Here that is the comma
                    // list of reachable addresses, for example "a,b", written before the single
                    // run.
                    km_ini.WriteString("SETTING", "IPAddress", ipStr);
                    // The filter "1=1" selects every row. WriteTransData itself drops rows that
                    // are not flagged for transfer.
                    var drsAll = dt.Select("1=1");
                    var reslute = WriteTransData(drsAll);
                    this.ErrCollention($"佰伦斯条码秤IP:[{ipStr}] {reslute}");
                    this.BalanceResult.Message = $"佰伦斯条码秤IP:[{ipStr}] {reslute}";
                    this.BalanceResult.Status = 1;
                    this.ListBalanceResult(BalanceResult);
                    return 1;
                }
            }
            // The per-scale path also handles a single chosen scale. Scales are processed one
            // after another because they share the same SDK INI and PLU file, which are rewritten
            // for each reachable scale before its own run.
            for (int i = 0; i < strArray.Count; i++)
            {
                var tmpIp = strArray[i].IPAddress;
                if (!PingIp(tmpIp))
                {
                    this.Messages = "佰伦斯条码秤:IP[" + tmpIp + "]连接失败!";
                    this.ErrCollention(this.Messages);
                    this.BalanceResult.Message = this.Messages;
                    this.BalanceResult.Status = -1;
                    this.ListBalanceResult(BalanceResult);
                    continue;
                }
                Km_IniFile km_ini = new Km_IniFile(meainifile);
                km_ini.WriteString("SETTING", "IPAddress", tmpIp);
                // Rows are narrowed by this scale's filter settings through GetFilterRows.
                var drs = GetFilterRows(dt, strArray[i]);
                var reslute = WriteTransData(drs);
                this.ErrCollention($"佰伦斯条码秤IP:[{tmpIp}] {reslute}");
                this.BalanceResult.Message = $"佰伦斯条码秤IP:[{tmpIp}] {reslute}";
                this.BalanceResult.Status = 1;
                this.ListBalanceResult(BalanceResult);
            }
            // Returns 1 even when every scale failed or none was chosen. Per-scale outcomes appear
            // only in the listed results.
            return 1;
        }
        #endregion

        /// <summary>
        /// Builds one line per eligible row, replaces the PLU text file, runs the SDK executable
        /// until it exits, and returns the message derived from the RESULT section of the SDK INI.
        /// The same text is also stored in Messages.
        /// </summary>
        private string WriteTransData(DataRow[] drs)
        {
            string muaexefile = Km_BalanceParm.FileDir + "\\BLS SDK\\MUABLS.exe";
            string meatxtfile = Km_BalanceParm.FileDir + "\\BLS SDK\\BLSPLUFile\\PLUData.txt";
            string meainifile = Km_BalanceParm.FileDir + "\\BLS SDK\\BLSConfig.ini";
            StringBuilder sb = new StringBuilder();
            foreach (DataRow item in drs)
            {
                // A row is sent only if auto_flag is "1" and both item_no and item_subno are
                // non-empty.
                if (item["auto_flag"].ToString() != "1" || item["item_no"].ToString()=="" || item["item_subno"].ToString() == "")
                {
                    continue;
                }
                BLSTranData transdata = new BLSTranData();
                // The PLU is the first six characters of item_subno after left-padding with zeros.
                // For example, "123" becomes "000123", which gives 123, and "12345678" gives
                // 123456.
                transdata.PLUCode = Km_ConverHelper.ToInt64(item["item_subno"].ToString().PadLeft(6, '0').Substring(0, 6));
                transdata.Partno = Km_ConverHelper.ToInt64(item["partno"].ToString());
                // When SXM is "1", the code field holds the full item_subno; otherwise it holds
                // the row id.
                if (Km_BalanceParm.SXM == "1")
                {
                    transdata.Code = Km_ConverHelper.ToInt64(item["item_subno"].ToString());
                }
                else
                {
                    transdata.Code = Km_ConverHelper.ToInt64(item["id"].ToString());
                }
                transdata.ItemName = Km_BalanceParm.FullName == "1" ? item["item_name"].ToString() : item["item_subname"].ToString();
                // The special price is used only when the SpecPrice option is "1" and spec_price
                // is non-zero. Both prices are rounded to two decimals, with midpoints going to
                // the even digit.
                if (item["spec_price"] == null || Km_ConverHelper.ToDecimal(item["spec_price"]) == 0 || Km_BalanceParm.SpecPrice != "1")
                {
                    transdata.ItemPrice = Math.Round(Km_ConverHelper.ToDecimal(item["sale_price"]), 2);
                }
                else
                {
                    transdata.ItemPrice = Math.Round(Km_ConverHelper.ToDecimal(item["spec_price"]), 2);
                }
                // The barcode type is padded and cut to two characters, so "5" becomes "05".
                transdata.Barno = item["bartype"].ToString().PadLeft(2, '0').Substring(0, 2);
                // Valid days come from the first three characters after padding: "7" becomes
                // "007", which gives 7, and "1234" gives 123.
                transdata.ValidDays = Km_ConverHelper.ToInt64(item["valid_days"].ToString().PadLeft(3, '0').Substring(0, 3));
                //佰伦斯是字符串 1整数
                transdata.labelno = "1";
                // A weighing value of "1" maps to price type 0; any other value maps to 1.
                transdata.PriceType = item["weighing"].ToString() == "1" ? 0 : 1;
                transdata.tare = Km_ConverHelper.ToDouble(item["tare"].ToString());
                sb.Append(transdata.TransData + "\r\n");
            }
            //开始传输数据
            if (!string.IsNullOrEmpty(sb.ToString().Trim()))
            {
                // The final CRLF is removed because WriteLine appends its own line end.
                var data = sb.ToString().TrimEnd('\n').TrimEnd('\r');
                // The old file is deleted because the stream below opens in Append mode. Without
                // this step, rows from the previous transfer would be sent again.
                if (File.Exists(meatxtfile))
                {
                    File.Delete(meatxtfile);
                }
                // Written as UTF-16 little-endian (Encoding.Unicode).
                StreamWriter streamWriter = new StreamWriter(new FileStream(meatxtfile, FileMode.Append), Encoding.Unicode);
                streamWriter.WriteLine(data);
                streamWriter.Close();
                var p = new Process()
                {
                    StartInfo =
                {
                    FileName = muaexefile,
                    CreateNoWindow=true
                }
                };

                p.Start();
                // Blocks with no time limit until the SDK program exits. Its result is read only
                // after that.
                p.WaitForExit();
                Km_IniFile km_Ini = new Km_IniFile(meainifile);
                // A missing Result key counts as failure through its "1" default; only "0" means
                // success. On failure, the SDK's Message value is appended to the text.
                var result = km_Ini.ReadString("RESULT", "Result", "1");
                if (result != "0")
                {
                    var mes = km_Ini.ReadString("RESULT", "Message", "");
                    this.Messages = $"传秤失败:{mes}";
                    
                }
                else
                {
                    this.Messages = "传秤成功";                 
                }
            }
            else
            {
                this.Messages = "传称失败，无待传数据。";
            }
            return this.Messages;
        }
    }
    /// <summary>
    /// One PLU record. TransData joins the fields with tabs in a fixed column order, and the
    /// decimal and double values are formatted with the current culture.
    /// </summary>
    public class BLSTranData
    {
        public Int64 PLUCode { get; set; }
        public Int64 Code { get; set; }
        public Int64 Partno { get; set; }
        public String ItemName { get; set; }
        public Decimal ItemPrice { get; set; }
        public String Barno { get; set; }
        public Int64 ValidDays { get; set; }
        public String labelno { get; set; }
        public Int32 PriceType { get; set; }
        public double tare { get; set; }
        public String TransData { get { return $"{PLUCode}\t{Code}\t{Partno}\t{ItemName}\t{ItemPrice}\t{Barno}\t{ValidDays}\t{labelno}\t{PriceType}\t{tare}"; } }
    }
}
