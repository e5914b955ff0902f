/*
 * Sends price data to model type 1701 scales by running an external command-line tool once per
 * selected scale. The scale list and each scale's selected flag are both kept in a single INI
 * file, YH-ELS.ini, under numbered sections. Balance_Trans checks for the tool, filters the rows
 * for each scale and converts them with DataTable_Exp into a fixed 26-column table. It then writes
 * that table to plu.txt and starts the tool with the scale's IP and the file path, waiting for it
 * before moving on. The overall result is 1 if at least one scale got as far as running the tool,
 * otherwise -1.
 */
using veltaren.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;


namespace veltaren.TelvaTo
{
    /// <summary>
    /// 易衡ELS系列
    /// </summary>
    public class Km_Yhels : VeltaRenlass
    {
        /// <summary>
        /// This executable must exist in Km_BalanceParm.FileDir. Balance_Trans returns -1 before
        /// doing anything else if it is missing.
        /// </summary>
        private const string ExeFile = "EHEScaleCMD.exe";
        /// <summary>
        /// The part before "*" becomes IPModle.BalanceType in GetIpByIniFile and matches the
        /// literal filter used in Balance_Trans.
        /// </summary>
        public static string BalanceType = "1701:易衡ELS系列*Km_Yhels";

        #region OVERRIDE

        public override void IniDefaultStr()
        {
            // Unlike the other models, no shared address file is set here, and the address file
            // lives directly in FileDir.
            DefaultIpFile = Km_BalanceParm.FileDir + "\\YH-ELS.ini";
            DefaultPlu = Km_BalanceParm.FileDir + "\\plu.txt";
            DefaultMemo = "本款秤支持直接传秤，配置文件" + DefaultIpFile;
            DefaultNotes = "确保程序目录下存在接口文件EHEScaleCMD.exe和eldevicesdk.dll";
        }

        /// <summary>
        /// 获取IP
        /// </summary>
        /// <returns></returns>
        public override List<IPModle> GetIpByIniFile()
        {
            // The reader is bound to the parameter INI, but every read below names DefaultIpFile
            // explicitly.
            Km_IniFile KmIniFile = new Km_IniFile(Km_BalanceParm.IniFileName);
            List<IPModle> ipmodle = new List<IPModle>();
            if (!File.Exists(DefaultIpFile))
            {
                // The default file lists two scales and ends with plain note lines, which the
                // section reads below do not pick up.
                StreamWriter streamWriter = new StreamWriter(new FileStream(DefaultIpFile,
                        System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite));
                string strW = "[CONFIG]\r\nversion=1\r\n\r\n[1]\r\nIP=192.168.252.1\r\nconfigs=1\r\n\r\n[2]\r\nIP=192.168.252.2\r\nconfigs=1\r\n\r\n" +
                    "注意：\r\n多台秤时，增加多个ip即可!";
                streamWriter.Write(strW);
                streamWriter.Flush();
                streamWriter.Close();
            }

            if (File.Exists(DefaultIpFile))
            {
                // Sections [1] to [50] are read until the first one without an IP.
                for (int i = 1; i <= 50; i++)
                {
                    string strIP = KmIniFile.ReadStringByFile(DefaultIpFile, i.ToString(), "IP");
                    if (strIP == "")
                    {
                        break;
                    }
                    // The selected flag comes from the configs key in the same file and defaults
                    // to "0". A scale without configs is therefore not selected.
                    IPModle model = new IPModle
                    { IsChoose = KmIniFile.ReadStringByFile(DefaultIpFile, i.ToString(), "configs", "0"), IPAddress = strIP, BalanceName = i.ToString(), Port = KmIniFile.ReadStringByFile(DefaultIpFile, i.ToString(), "PORT"), BalanceType = BalanceType.Substring(0, BalanceType.IndexOf("*")) };
                    GetIPMemo(model);
                    ipmodle.Add(model);
                }
            }

            return ipmodle;
        }
        /// <summary>
        /// 保存秤IP  格式如下：
        ///[CONFIG]
        ///version=1
        ///
        ///[1]
        ///IP=192.168.252.1 
        ///configs=1
        ///
        ///[2]
        ///IP=192.168.252.2 
        ///configs=1
        /// </summary>
        /// <param name="ipLIst"></param>
        public override void SetIpToIniFile(List<IPModle> ipLIst)
        {
            if (ipLIst == null)
            {
                return;
            }
            if (ipLIst.Count == 0)
            {
                return;
            }

            // The old file is removed first, so only the scales in this list survive. The [CONFIG]
            // section and the note lines are not written back.
            File.Delete(DefaultIpFile);
            Km_IniFile KmIniFile = new Km_IniFile(Km_BalanceParm.IniFileName);
            for (int i = 0; i < ipLIst.Count; i++)
            {
                var model = ipLIst[i];
                // Each scale gets its section number from its list position, plus one, holding IP,
                // PORT and configs.
                KmIniFile.WriteStringByFile(DefaultIpFile, (i + 1).ToString(), "IP", model.IPAddress);
                KmIniFile.WriteStringByFile(DefaultIpFile, (i + 1).ToString(), "PORT", model.Port);
                KmIniFile.WriteStringByFile(DefaultIpFile, (i + 1).ToString(), "configs", model.IsChoose);
                SetIPMemo(model);
            }
        }
        /// <summary>
        /// 本方法用于直连称
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        public override int Balance_Trans(System.Data.DataTable dt)
        {
            // The tool path is built from FileDir, not from the working directory.
            if (!File.Exists(System.IO.Path.Combine(Km_BalanceParm.FileDir, ExeFile)))
            {
                Messages = string.Format("[1701:易衡ELS系列]该型号传秤所必需的文件{0}不在目录{1}", ExeFile, Km_BalanceParm.FileDir);
                ErrCollention(Messages);
                return -1;
            }
            try
            {
                // CreateDirectory also succeeds when the folder already exists. Any failure here
                // is swallowed and the send continues.
                var di = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Km_BalanceParm.FileDir, "Debug"));
                if (!di.Exists)
                {
                    di.Create();
                }
                di = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Km_BalanceParm.FileDir, "temp"));
                if (!di.Exists)
                {
                    di.Create();
                }
            }
            catch { }

            // This literal must match the type key set in GetIpByIniFile. Only scales flagged "1"
            // are sent to.
            List<IPModle> ipList = Km_BalanceParm.ListIPAddress.Where(
                p => p.IsChoose == "1" && p.BalanceType == "1701:易衡ELS系列").ToList();
            if (ipList == null || ipList.Count == 0)
            {
                Messages = "[1701:易衡ELS系列]未选择传秤IP信息";
                ErrCollention(Messages);
                return -1;
            }
            // This changes the working directory for the whole process, so relative paths used
            // later in this run resolve against FileDir.
            System.IO.Directory.SetCurrentDirectory(Km_BalanceParm.FileDir);
            int sentCount = 0;
            foreach (var model in ipList)
            {
                string ip = model.IPAddress;
                if (ip.Length < 7 || !Regex.IsMatch(ip, "^[0-9A-Za-z.:\\-]+$"))
                {
                    continue;
                }

                DataRow[] drsoucre = GetFilterRows(dt, model);
                // A scale with no exportable rows is reported and skipped without running the
                // tool.
                DataTable cdt = DataTable_Exp(drsoucre);
                if (cdt == null || cdt.Rows.Count == 0)
                {
                    Messages = ip + "没有数据需要传秤!";
                    ErrCollention(Messages);
                    continue;
                }
                string exe = "";
                // On failure, Write_DataTabletoTxt fills exe with text that is reported after the
                // IP.
                if (Write_DataTabletoTxt(cdt, System.IO.Path.Combine(Km_BalanceParm.FileDir, "plu.txt"), true, ref exe))
                {

                    // A copy of plu.txt is also placed beside the application whenever FileDir is
                    // a different folder.
                    if (Km_BalanceParm.FileDir != Application.StartupPath)
                    {
                        System.IO.File.Copy(System.IO.Path.Combine(Km_BalanceParm.FileDir, "plu.txt"), System.IO.Path.Combine(Application.StartupPath, "plu.txt"), true);
                    }
                    Process process = new Process
                    {
                        StartInfo = new ProcessStartInfo
                        {
                            FileName = System.IO.Path.Combine(Km_BalanceParm.FileDir, ExeFile),
                            CreateNoWindow = true,
                            Arguments = string.Format(" -h {0} -f \"{1}\" -m update", ip, System.IO.Path.Combine(Km_BalanceParm.FileDir, "plu.txt"))
                        }
                    };
                    // The tool is run until it exits (at most 5 minutes, as in RunExeByProcess)
                    // before the next scale, but its exit code is not read, so success is
                    // reported whatever the tool does.
                    process.Start();
                    process.WaitForExit(300000);
                    // A fixed three-second pause follows each tool run, including after a timeout,
                    // before the next scale starts.
                    Thread.Sleep(3000);
                    // The success message is stored but not passed to ErrCollention.
                    Messages = string.Format("IP{0}传秤成功！", ip);
                    sentCount++;
                }
                else
                {
                    Messages = ip + exe;
                    ErrCollention(Messages);
                    continue;
                }
            }

            // For example, with three selected scales where two reach the tool, the result is 1.
            // If every scale is skipped or fails to write, the result is -1.
            return sentCount > 0 ? 1 : -1;
        }

        #endregion

        #region
        /// <summary>
        /// 通过原始数据获取到新的格式
        /// </summary>
        /// <param name="drsoucre"></param>
        /// <returns></returns>
        public DataTable DataTable_Exp(System.Data.DataRow[] drsoucre)
        {
            // Columns are added in a fixed order, and rows below fill them by name.
            DataTable dtNew = new DataTable();
            System.Data.DataColumn dc = new System.Data.DataColumn("flow_no", typeof(String));//PLU序号
            dtNew.Columns.Add(dc);
            dc = new System.Data.DataColumn("lfCode", typeof(String));//lfCode PLU4
            dtNew.Columns.Add(dc);
            dc = new System.Data.DataColumn("code", typeof(String));//lfCode PLU4
            dtNew.Columns.Add(dc);
            dc = new System.Data.DataColumn("barcode", typeof(String));//条码
            dtNew.Columns.Add(dc);
            dc = new System.Data.DataColumn("dept", typeof(String));//部门
            dtNew.Columns.Add(dc);
            dc = new System.Data.DataColumn("group", typeof(String));//小类
            dtNew.Columns.Add(dc);
            dc = new System.Data.DataColumn("name1", typeof(String));//名称1
            dtNew.Columns.Add(dc);
            dc = new System.Data.DataColumn("name2", typeof(String));//名称2
            dtNew.Columns.Add(dc);
            dc = new System.Data.DataColumn("price", typeof(decimal));//售价
            dtNew.Columns.Add(dc);
            dc = new System.Data.DataColumn("orgprice", typeof(decimal));//原价
            dtNew.Columns.Add(dc);
            dc = new System.Data.DataColumn("packagetype", typeof(String));//包装种类
            dtNew.Columns.Add(dc);
            dc = new System.Data.DataColumn("barcode1", typeof(String));//条码1
            dtNew.Columns.Add(dc);
            dc = new System.Data.DataColumn("barcode2", typeof(String));//条码2
            dtNew.Columns.Add(dc);
            dc = new System.Data.DataColumn("vailddate", typeof(Int64));//保质天数
            dtNew.Columns.Add(dc);
            dc = new System.Data.DataColumn("label1", typeof(String));//标签1
            dtNew.Columns.Add(dc);
            dc = new System.Data.DataColumn("unitweight", typeof(String));//计重
            dtNew.Columns.Add(dc);
            dc = new System.Data.DataColumn("Overprice", typeof(String));//是否去皮 1去
            dtNew.Columns.Add(dc);
            dc = new System.Data.DataColumn("Ingredients", typeof(String));//指针秤 成份表
            dtNew.Columns.Add(dc);
            dc = new System.Data.DataColumn("OtherMsg", typeof(String));//指针秤 其它信息
            dtNew.Columns.Add(dc);
            dc = new System.Data.DataColumn("Discount", typeof(String));//折扣
            dtNew.Columns.Add(dc);
            dc = new System.Data.DataColumn("tareweight", typeof(String));//扣重
            dtNew.Columns.Add(dc);
            dc = new System.Data.DataColumn("icetbl", typeof(String));//指针秤 成份表
            dtNew.Columns.Add(dc);
            dc = new System.Data.DataColumn("limtMaxPrice", typeof(String));//指针秤 最大限量
            dtNew.Columns.Add(dc);
            dc = new System.Data.DataColumn("overdiscount", typeof(String));//预包装商品超折扣标志
            dtNew.Columns.Add(dc);
            dc = new System.Data.DataColumn("fixWeight", typeof(String));//定置重量1(Kg)
            dtNew.Columns.Add(dc);
            dc = new System.Data.DataColumn("FixPrice", typeof(String));//定置价格 1(保留两位小数)
            dtNew.Columns.Add(dc);

            string strplu, strunitweight, strName;
            strplu = strunitweight = strName = "";
            Int64 i = 0;
            string frshno = Km_BalanceParm.FreshNo;
            Regex reg = new Regex("^[0-9]+$");
            bool freshflag = reg.Match(Km_BalanceParm.FreshNo).Success;
            foreach (DataRow dr in drsoucre)
            {
                // Rows not flagged with auto_flag "1", or with an empty item_no, are left out.
                // Unlike the other models, item_subno may be empty here.
                if (dr["auto_flag"].ToString() != "1")
                {
                    continue;
                }
                //名称是 产品中文名称
                string strid = dr["id"].ToString();
                strplu = NulltoStr(dr["item_subno"].ToString());
                if (dr["item_no"].ToString().Length < 1)
                {
                    continue;
                }
                // Only the last five characters of item_subno are kept, so "1234567" becomes
                // "34567". That value is used as both lfCode and code.
                if (strplu.Length > 5)
                {
                    strplu = strplu.Substring(strplu.Length - 5, 5);
                }
                strName = (Km_BalanceParm.FullName == "1") ? dr["item_name"].ToString() : dr["item_subname"].ToString();

                strunitweight = NulltoStr(dr["weighing"].ToString()) == "1" ? "0" : "1";
                // flow_no counts only the rows kept, starting at 1.
                i++;
                DataRow drnew = dtNew.NewRow();
                drnew["flow_no"] = i.ToString();
                drnew["lfCode"] = strplu;
                drnew["code"] = strplu;
                drnew["barcode"] = dr["item_no"].ToString();
                drnew["dept"] = dr["partno"].ToString();
                drnew["group"] = "1";
                drnew["name1"] = strName;
                drnew["name2"] = strName;
                // The special price replaces sale_price only when it is non-zero and SpecPrice is
                // "1". Here it is not rounded, and orgprice always takes sale_price.
                if (dr["spec_price"] == null || Km_ConverHelper.ToDecimal(dr["spec_price"]) == 0 || Km_BalanceParm.SpecPrice != "1")
                {
                    drnew["price"] = Km_ConverHelper.ToDecimal(dr["sale_price"]);
                }
                else
                {
                    drnew["price"] = Km_ConverHelper.ToDecimal(dr["spec_price"]);
                }
                drnew["orgprice"] = Km_ConverHelper.ToDecimal(dr["sale_price"]);
                drnew["packagetype"] = "0";
                drnew["barcode1"] = "7";
                drnew["barcode2"] = "12";
                drnew["vailddate"] = Km_ConverHelper.ToInt64(dr["valid_days"]);
                drnew["label1"] = "1";
                // A weighing value of "1" becomes "0"; anything else becomes "1".
                drnew["unitweight"] = strunitweight;
                // Overprice follows BalancePrc, giving "1" only when that setting is "1".
                drnew["Overprice"] = Km_BalanceParm.BalancePrc == "1" ? "1" : "0";
                drnew["Ingredients"] = "0";
                drnew["OtherMsg"] = "0";
                drnew["Discount"] = "";
                drnew["tareweight"] = "";
                drnew["icetbl"] = "";
                drnew["limtMaxPrice"] = "";
                drnew["overdiscount"] = "";
                drnew["fixWeight"] = "";
                drnew["FixPrice"] = "";
                dtNew.Rows.Add(drnew);
            }
            // The table can be empty, and Balance_Trans treats an empty table as nothing to send.
            return dtNew;
        }

        /// <summary>
        /// string 类型的判断 空
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public string NulltoStr(string str)
        {
            // A null input becomes an empty string; any other input is returned unchanged.
            if (str == null)
            {
                return "";
            }
            else
            {
                return str;
            }
        }
        #endregion
    }
}
