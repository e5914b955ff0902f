/*
 * Sends goods to scales by writing one data file per chosen scale plus a batch INI that lists
 * them, then making one native batch call that reads both. The scale list itself lives in numbered
 * sections of a separate INI that GetIpByIniFile and SetIpToIniFile manage. Balance_Trans sets the
 * shared filename field before each Balance_Exp call, so Balance_Exp writes to the file of the
 * scale just registered; a direct call to Balance_Exp uses whatever filename last held. After the
 * batch call, each line in the result file is reported as a failure, and every other chosen IP is
 * reported as a success.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace veltaren.TelvaTo
{
    /// <summary>
    /// 数衡DB电子称
    /// </summary>
    public class Km_Sh0902 : VeltaRenlass
    {
        /// <summary>
        /// GetIpByIniFile stores the text before '*' as the type of each model.
        /// </summary>
        public static string BalanceType = "*";
        /// <summary>
        /// Set by Balance_Trans to the batch INI that the native call reads.
        /// </summary>
        public string inifile = "";
        /// <summary>
        /// Data file of the scale being prepared; Balance_Trans sets it and Balance_Exp writes to
        /// it.
        /// </summary>
        public string filename = "";
        #region DB的接口

        /// <summary>
        /// 用于DLL的动态加载
        /// </summary>
        /// <param name="DownloadDefineFileName">Ini格式的下传文件名，文件名中应该包含全路径。该文件主要包括了启动参数。建议本地程序使用相对路径，避免硬编码造成的移动后文件找不到。</param>
        /// <param name="ResultDefineFileName">下传结果存放文件，Key-Val格式。此文件一定要删除之后重新创建，确保文件为空</param>

        [DllImport(@"DB3API.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int DB3DownloadPLUSimple(string DownloadDefineFileName, string ResultDefineFileName);

        /// <summary>
        /// 用于DLL的动态加载
        /// </summary>
        /// <param name="DownloadDefineFileName">Ini格式的下传文件名，文件名中应该包含全路径。该文件主要包括了启动参数。建议本地程序使用相对路径，避免硬编码造成的移动后文件找不到。</param>
        /// <param name="ResultDefineFileName">下传结果存放文件，Key-Val格式。此文件一定要删除之后重新创建，确保文件为空</param>
        [DllImport(@"DB3API.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int DB3DownloadPLUBatchSimple(string DownloadDefineFileName, string ResultDefineFileName);



        #endregion
        /// <summary>
        /// 设置默认配置文件路径
        /// </summary>
        public override void IniDefaultStr()
        {
            // This is the stored scale list, a separate file from the batch INI that Balance_Trans
            // rebuilds on each run.
            DefaultIpFile = Km_BalanceParm.FileDir + "\\" + "DB3IP.ini";
            DefaultPlu = "";
            DefaultMemo = "本款秤支持直接传秤，配置文件" + DefaultIpFile;
            DefaultNotes = "后台新增数衡DB3API直接传秤功能，在" + DefaultIpFile + "设置正确的IP地址即可。";
        }


        #region 只有IP和备注的DB3API
        public override List<IPModle> GetIpByIniFile()
        {
            List<IPModle> modles = new List<IPModle>();

            // A missing list is seeded with MaxThread 2 and two chosen sections with empty ports.
            if (!File.Exists(DefaultIpFile))
            {
                Km_IniFile km_DB3_file = new Km_IniFile(DefaultIpFile);
                km_DB3_file.WriteString("GeneralDefine", "MaxThread", "2");
                km_DB3_file.WriteString("1", "configs", "1");
                km_DB3_file.WriteString("1", "PORT", "");
                km_DB3_file.WriteString("1", "IP", "192.168.252.123");
                km_DB3_file.WriteString("2", "configs", "1");
                km_DB3_file.WriteString("2", "PORT", "");
                km_DB3_file.WriteString("2", "IP", "192.168.252.124");
            }

            if (File.Exists(DefaultIpFile))
            {
                // Scans sections 1 to 200, skips those with no IP, and reads the port back as
                // well.
                int ipCount = 200;
                Km_IniFile km_DB3_file = new Km_IniFile(DefaultIpFile);
                for (int i = 1; i <= ipCount; i++)
                {
                    string ip = km_DB3_file.ReadString(i.ToString(), "IP", "");
                    string isStock = km_DB3_file.ReadString(i.ToString(), "configs", "0");
                    if (ip != "")
                    {
                        IPModle modle = new IPModle
                        {
                            IsChoose = isStock,
                            IPAddress = ip,
                            Port = km_DB3_file.ReadString(i.ToString(), "PORT", ""),
                            BalanceName = i.ToString(),
                            BalanceType = BalanceType.Substring(0, BalanceType.IndexOf("*"))
                        };
                        GetIPMemo(modle);
                        modles.Add(modle);
                    }

                }
            }
            return modles;
        }

        public override void SetIpToIniFile(List<IPModle> ipLIst)
        {
            // An empty or null list deletes the file, so the next read seeds the defaults again.
            if (ipLIst == null || ipLIst.Count == 0)
            {
                File.Delete(DefaultIpFile);
                return;
            }
            // Deleting first removes sections left from a longer earlier list; entries are
            // renumbered 1..n.
            File.Delete(DefaultIpFile);
            Km_IniFile km_s03_File = new Km_IniFile(DefaultIpFile);
            Km_IniFile BalanceParmParm = new Km_IniFile(Km_BalanceParm.IniFileName);
            for (int i = 0; i < ipLIst.Count; i++)
            {
                IPModle model = ipLIst[i];
                km_s03_File.WriteString((i + 1).ToString(), "configs", model.IsChoose);
                km_s03_File.WriteString((i + 1).ToString(), "IP", model.IPAddress);
                km_s03_File.WriteString((i + 1).ToString(), "PORT", model.Port);
                SetIPMemo(model);
            }
        }
        #endregion



        /// <summary>
        /// 数衡DB3API电子秤传称
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public override int Balance_Trans(DataTable dt)
        {
            // Any exception, including one from file access or the native call, is reported as a
            // single failure and returns -1.
            try
            {
                BalanceResult = new Model.RespBalanceResult();

                if (!File.Exists(Km_BalanceParm.FileDir + "\\DB3API.dll"))
                {
                    Messages = "[0902:数衡DB3API电子秤] 根目录下 DB3API.dll 不存在！";
                    ErrCollention(Messages);
                    BalanceResult.Message = Messages;
                    BalanceResult.Status = -1;
                    ListBalanceResult(BalanceResult);
                    return -1;
                }

                // Created without a path; every write names its file through WriteStringByFile.
                Km_IniFile km_DB3_file = new Km_IniFile();
                int index = 0;
                inifile = Km_BalanceParm.FileDir + "\\" + "DB3API.ini";
                // The batch INI is rebuilt on each run, so entries from an earlier run with other
                // scales cannot remain.
                File.Delete(inifile);
                // Takes every chosen entry of ListIPAddress, with no filter on scale type.
                for (int i = 0; i < Km_BalanceParm.ListIPAddress.Count; i++)
                {
                    if (Km_BalanceParm.ListIPAddress[i].IsChoose != "1") continue;
                    string ip = Km_BalanceParm.ListIPAddress[i].IPAddress;
                    // A fresh result per scale records its IP and the row count of the whole
                    // table, not the filtered count.
                    BalanceResult = new Model.RespBalanceResult();
                    BalanceResult.Ip = ip;
                    BalanceResult.Port = "";
                    BalanceResult.ItemCount = dt.Rows.Count.ToString();
                    ListBalanceResult(BalanceResult);

                    // Named by list position: the third entry writes DB3Plu2.txt.
                    filename = Km_BalanceParm.FileDir + "\\" + "DB3Plu" + i.ToString() + ".txt";
                    File.Delete(filename);
                    index++;
                    // MaxThread is rewritten with the running count of chosen scales, so with
                    // three chosen it ends as 3.
                    km_DB3_file.WriteStringByFile(inifile, "GeneralDefine", "MaxThread", index.ToString());
                    // Maps each IP key to the path of its data file.
                    km_DB3_file.WriteStringByFile(inifile, "DownloadDefine", ip, filename);
                    Balance_Exp(dt, Km_BalanceParm.ListIPAddress[i]);
                }

                string resultfile = Km_BalanceParm.FileDir + "\\" + "DB3Result.txt";
                // Deleting first means only lines from this run are read afterwards.
                File.Delete(resultfile);
                //调用DLL
                Km_Log.WriteLog("[0902:数衡DB3API电子秤]即将执行传称！", "");
                DB3DownloadPLUBatchSimple(inifile, resultfile);

                Km_Log.WriteLog("[0902:数衡DB3API电子秤]即将执行传称处理完成！", "");


                if (File.Exists(resultfile))
                {
                    string[] _msgs = File.ReadAllLines(resultfile);
                    foreach (var item in _msgs)
                    {
                        // Each line is read as "IP=reason"; lines without '=' are skipped.
                        var _rs = item.Split('=');
                        if (_rs.Length >= 2)
                        {
                            Messages = "[IP:" + _rs[0] + "]传秤失败：" + _rs[1];
                            ErrCollention(Messages);
                            Km_Log.WriteLog(Messages, ""); 
                            BalanceResult.Message = Messages;
                            BalanceResult.Status = -1;
                            ListBalanceResult(BalanceResult);
                        }
                    }
                }
                for (int i = 0; i < Km_BalanceParm.ListIPAddress.Count; i++)
                {
                    if (Km_BalanceParm.ListIPAddress[i].IsChoose != "1") continue;
                    string ip = Km_BalanceParm.ListIPAddress[i].IPAddress;
                    // A chosen IP counts as a success when no entry of Err contains its text.
                    if (Err.FindIndex(s => s.Contains(ip)) < 0)
                    {
                        Messages = "[IP:" + ip + "]传秤成功！";
                        ErrCollention(Messages);
                        Km_Log.WriteLog(Messages, ""); 
                        BalanceResult.Message = Messages;
                        BalanceResult.Status = 1;
                        ListBalanceResult(BalanceResult);
                    }
                }
                return 1;

            }
            catch (Exception ex)
            {
                Messages = "数衡DB3API电子秤传称失败！" + ex.Message;
                ErrCollention(Messages);
                BalanceResult.Message = Messages;
                BalanceResult.Status = -1;
                ListBalanceResult(BalanceResult);
                return -1;
            }
        }


        /// <summary>
        /// 导出Ini配置文件
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        public override bool Balance_Exp(DataTable dt, IPModle mode = null)
        {
            // Writes one comma-separated line per row with auto_flag "1": id, name, item_subno,
            // price, ingredients, a blank field, item_subno again, unit flag, valid days, and a
            // fixed 1.
            DataRow[] dr = GetFilterRows(dt, mode);
            string name;
            string price;

            StringBuilder dat = new StringBuilder();
            foreach (DataRow dataRow in dr)
            {
                if (dataRow["auto_flag"].ToString() != "1") continue;
                dat.Append(dataRow["id"].ToString() + ",");
                if (Km_BalanceParm.FullName == "1")
                {
                    name = dataRow["item_name"].ToString();
                }
                else
                {
                    name = dataRow["item_subname"].ToString();
                }
                // Commas in text are swapped for a full-width comma, so the field count stays
                // fixed.
                dat.Append(name.Replace(",", "，") + ",");
                dat.Append(dataRow["item_subno"].ToString() + ",");
                // Same price rule as the other scale classes; the decimal is rounded to two places
                // before formatting, so 12.3456 is written as "12.35".
                if (dataRow["spec_price"] == null || Km_ConverHelper.ToDecimal(dataRow["spec_price"]) == 0 || Km_BalanceParm.SpecPrice != "1")
                {
                    price = Math.Round(Km_ConverHelper.ToDecimal(dataRow["sale_price"]), 2).ToString();
                }
                else
                {
                    price = Math.Round(Km_ConverHelper.ToDecimal(dataRow["spec_price"]), 2).ToString();
                }
                dat.Append(price + ",");
                // Without an ingredients column, a placeholder field keeps the later fields in
                // place.
                if (dt.Columns.Contains("item_component"))
                {
                    dat.Append(dataRow["item_component"].ToString().Replace(",", "，") + ",");
                }
                else
                {
                    dat.Append(" ,");
                }
                dat.Append(" ,");
                dat.Append(dataRow["item_subno"].ToString() + ",");
                // Weighed items ("1") are written as "0"; all others are written as "1".
                dat.Append((dataRow["weighing"].ToString() == "1" ? "0" : "1") + ",");
                // Passing through an integer drops leading zeros: "015" is written as "15".
                dat.Append(Km_ConverHelper.ToInt64(dataRow["valid_days"].ToString()).ToString() + ",");

                dat.Append("1,");
                dat.Append("\r\n");

            }

            // 数衡电子秤文件格式包含两个基本的Ascii字符Cr 和Lf，编辑时一般不要手动换行，数据字段间以逗号隔开即可。
            Writefile( filename, dat.ToString());
            // Returns true whatever was written, including when no rows matched.
            return true;
        }
    }

}
