/*
 * Drives HR0015 scales through the native TransferScale.dll. Scale addresses are kept in
 * ScaleAddress1901.ini, while the numbers of the selected scales are stored separately as
 * huihscalelist in the application ini. Balance_Exp writes a comma-separated product file and an
 * extension file of ingredient and extra text, and Balance_Trans passes both to SendDataToScale.
 * When no selected scale restricts goods by class or supplier, one call covers every listed scale.
 * Otherwise each scale gets its own filtered export and a one-section address file before its
 * send.
 */
using veltaren.TelvaTo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using veltaren.Model;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;

namespace veltaren.TelvaTo
{
    /// <summary>
    /// 辉宏HR0015
    /// </summary>
    public class Km_Hr0015 : VeltaRenlass
    {
        //发送数据到电子秤
        [DllImport("TransferScale.dll", EntryPoint = "SendDataToScale", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public extern static int SendDataToScale(string ScaleNoList, int DataType, string DataFileName, int DataFormat);
        //设置当前程序工作目录
        [DllImport("TransferScale.dll", EntryPoint = "SetApplicationPath", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public extern static void SetApplicationPath(string path);
        //初始化默认的配置信息
        public override void IniDefaultStr()
        {
            // DefaultPlu is the product file that Balance_Exp writes, both under FileDir.
            DefaultIpFile = Km_BalanceParm.FileDir + @"\ScaleAddress1901.ini";
            AllIpFile = "";
            DefaultPlu = Km_BalanceParm.FileDir + @"\1901plu.txt";
            DefaultMemo = "";
            DefaultNotes = "确保程序目录下存在接口文件TransferScale.dll";
        }
        /// <summary>
        /// 从文件中获取所有IP信息
        /// </summary>
        /// <returns></returns>
        public override List<IPModle> GetIpByIniFile()
        {
            var inifile = new Km_IniFile(DefaultIpFile);
            Km_IniFile app_ini = new Km_IniFile(Km_BalanceParm.IniFileName);
            List<IPModle> ipList = new List<IPModle>();
            // With no address file, two sample sections and a System flag are written, and the
            // selection list in the application ini is set to "1,2". An existing file is left as
            // it is.
            if (!File.Exists(DefaultIpFile))
            {
                inifile.WriteString("1", "NAME", "1号秤");
                inifile.WriteString("1", "IP", "192.168.252.1");
                inifile.WriteString("1", "PORT", "3001");
                inifile.WriteString("1", "RESULT", "");

                inifile.WriteString("2", "NAME", "2号秤");
                inifile.WriteString("2", "IP", "192.168.252.2");
                inifile.WriteString("2", "PORT", "3001");
                inifile.WriteString("2", "RESULT", "");
                app_ini.WriteString("app_env", "huihscalelist", "1,2");
                inifile.WriteString("System", "PluName2Flag", "0");
            }
            if (File.Exists(DefaultIpFile))
            {
                // Sections 1 to 300 are scanned, and any without an IP are skipped, so gaps in the
                // numbering are tolerated.
                int iniNum = 300;
                string scalelist = app_ini.ReadString("app_env", "huihscalelist", "");
                string balanceName = BalanceType.Substring(0, BalanceType.IndexOf("*"));
                for (int i = 1; i <= iniNum; i++)
                {
                    string IP = inifile.ReadString(i.ToString(), "IP", "");
                    if (IP != "")
                    {
                        // A scale is selected when its section number appears in huihscalelist.
                        // Wrapping both values in commas makes the test exact: for the list
                        // "1,12", ",1,12," contains ",1," and ",12," but not ",2,".
                        IPModle ipModel = new IPModle
                        {
                            IPAddress = IP,
                            Port = inifile.ReadString(i.ToString(), "PORT", ""),
                            BalanceName = inifile.ReadString(i.ToString(), "NAME", ""),
                            BalanceType = balanceName,
                            IsChoose = (("," + scalelist + ",").Contains("," + i.ToString() + ",") ? "1" : "0")
                        };
                        GetIPMemo(ipModel);
                        ipList.Add(ipModel);
                    }
                }
            }
            return ipList;
        }
        /// <summary>
        /// 保存IP配置设定到配置文件
        /// </summary>
        /// <param name="ipLIst"></param>
        public override void SetIpToIniFile(List<IPModle> ipLIst)
        {
            // A null or empty list deletes the address file. huihscalelist in the application ini
            // is left unchanged on this path.
            if (ipLIst == null || ipLIst.Count == 0)
            {
                File.Delete(DefaultIpFile);
                return;
            }
            // Sections are renumbered by list position, and the selection list is rebuilt from
            // those new numbers. Selecting the first and third entries stores "1,3".
            File.Delete(DefaultIpFile);    //先删除文件
            var inifile = new Km_IniFile(DefaultIpFile);
            Km_IniFile app_ini = new Km_IniFile(Km_BalanceParm.IniFileName);
            StringBuilder ipChoose = new StringBuilder();
            for (int i = 0; i < ipLIst.Count; i++)
            {
                IPModle ipModel = ipLIst[i];
                // Each section keeps the scale's own NAME.
                inifile.WriteString((i + 1).ToString(), "NAME", ipModel.BalanceName);
                inifile.WriteString((i + 1).ToString(), "IP", ipModel.IPAddress);
                inifile.WriteString((i + 1).ToString(), "PORT", ipModel.Port);
                inifile.WriteString((i + 1).ToString(), "RESULT", "");
                SetIPMemo(ipModel);
                if (ipModel.IsChoose == "1")
                {
                    if (ipChoose.ToString() == "")
                    {
                        ipChoose.Append((i + 1).ToString());
                    }
                    else
                    {
                        ipChoose.Append("," + (i + 1).ToString());
                    }
                }
            }
            // The System section is written again because deleting the file above also removed it.
            inifile.WriteString("System", "PluName2Flag", "0");
            app_ini.WriteString("app_env", "huihscalelist", ipChoose.ToString());
        }
        public Km_Hr0015()
        {
        }
        /// <summary>
        /// 商品信息传秤
        /// </summary>
        /// <param name="dt">待传的数据</param>
        /// <returns></returns>
        public override int Balance_Trans(DataTable dt)
        {
            // ScaleAddress.ini is the address file prepared before each SendDataToScale call.
            // indatabase1 is an empty copy of dt's columns that holds each scale's rows.
            string plufile = Km_BalanceParm.FileDir + @"\1901plu.txt";
            string plufileext = Km_BalanceParm.FileDir + @"\1901pluext.txt";
            string filename = Km_BalanceParm.FileDir + @"\ScaleAddress.ini";
            DataTable indatabase1 = dt.Clone();
            Km_IniFile app_inifile = new Km_IniFile(Km_BalanceParm.IniFileName);
            BalanceResult = new RespBalanceResult();
            try
            {
                //检查是否部分传输
                bool ispart = false;
                // Part mode is chosen when any selected scale of this type has a ClassNo or SupNo
                // filter. One such scale is enough to make every scale send separately.
                for (int i = 0; i < Km_BalanceParm.ListIPAddress.Count; i++)
                {
                    if (Km_BalanceParm.ListIPAddress[i].IsChoose != "1")
                    {
                        continue;
                    }
                    if (Km_BalanceParm.ListIPAddress[i].BalanceType != BalanceType.Substring(0, BalanceType.IndexOf("*")))
                    {
                        continue;
                    }
                    if (!string.IsNullOrWhiteSpace(Km_BalanceParm.ListIPAddress[i].ClassNo))
                    {
                        ispart = true;
                        break;
                    }
                    if (!string.IsNullOrWhiteSpace(Km_BalanceParm.ListIPAddress[i].SupNo))
                    {
                        ispart = true;
                        break;
                    }
                }
                if (!ispart)
                {
                    // In whole mode, the full address file is copied over ScaleAddress.ini, all
                    // rows are exported once, and both files go to every scale in huihscalelist.
                    // Code 1207 carries the product file and 1209 the extension file. An empty
                    // list sends nothing, but the method still returns 1.
                    File.Copy(Km_BalanceParm.FileDir + @"\ScaleAddress1901.ini", filename, true);
                    string huihscalelist = app_inifile.ReadString("app_env", "huihscalelist", "");
                    if (huihscalelist.Length > 0)
                    {
                        Balance_Exp(dt, null);
                        SendDataToScale(huihscalelist, 1207, plufile, 0);
                        SendDataToScale(huihscalelist, 1209, plufileext, 0);
                    }
                }
                else
                {
                    string balanceName = BalanceType.Substring(0, BalanceType.IndexOf("*"));
                    for (int i = 0; i < Km_BalanceParm.ListIPAddress.Count; i++) //多台传输就数量就+1
                    {
                        if (Km_BalanceParm.ListIPAddress[i].BalanceType != balanceName)
                        {
                            continue;
                        }
                        if (Km_BalanceParm.ListIPAddress[i].IsChoose != "1")
                        {
                            continue;
                        }
                        // BalanceResult is one object reused for every scale, so Ip, Port and
                        // ItemCount are overwritten on each pass. ItemCount is the whole table's
                        // row count, taken before filtering.
                        string ip = Km_BalanceParm.ListIPAddress[i].IPAddress.ToString();
                        BalanceResult.Ip = ip;
                        BalanceResult.Port = Km_BalanceParm.ListIPAddress[i].Port.ToString();
                        BalanceResult.ItemCount = dt.Rows.Count.ToString();
                        // An unreachable scale is always logged and recorded with status -1. The
                        // error collection gets it only in manual mode, when none of AutoTrans,
                        // DWT_Trans and GD_Trans is "1".
                        if (!PingIp(ip))
                        {
                            Messages = "[IP:" + ip + "]ping不通,传称操作跳过此称！";
                            Km_Log.WriteLog("[IP:" + ip + "]ping不通,,传称操作跳过此称！", "");
                            if (Km_BalanceParm.AutoTrans != "1"
                                && Km_BalanceParm.DWT_Trans != "1"
                                && Km_BalanceParm.GD_Trans != "1")
                            {
                                ErrCollention(Messages);
                            }
                            BalanceResult.Message = Messages;
                            BalanceResult.Status = -1;
                            ListBalanceResult(BalanceResult);
                            continue;
                        }
                        // indatabase1 is cleared first so no rows from the previous scale remain.
                        // Then only this scale's filtered rows with auto_flag "1" are copied in
                        // and exported.
                        DataRow[] drs = GetFilterRows(dt, Km_BalanceParm.ListIPAddress[i]);
                        indatabase1.Clear();
                        foreach (DataRow dr in drs)
                        {
                            if (dr["auto_flag"].ToString() == "1")
                            {
                                indatabase1.ImportRow(dr);
                            }
                        }
                        Balance_Exp(indatabase1, null);

                        // A single section numbered i+1, the scale's position in ListIPAddress, is
                        // written to ScaleAddress.ini, and that same number is passed to
                        // SendDataToScale. NAME is BalanceName followed by a fixed suffix.
                        string s = "[" + (i + 1) + "]\r\nNAME=" + Km_BalanceParm.ListIPAddress[i].BalanceName + "号秤\r\nIP=" + Km_BalanceParm.ListIPAddress[i].IPAddress + "\r\nPORT=" + Km_BalanceParm.ListIPAddress[i].Port + "\r\nRESULT=";
                        Writefile(filename, s);
                        SendDataToScale((i + 1).ToString(), 1207, plufile, 0);
                        SendDataToScale((i + 1).ToString(), 1209, plufileext, 0);
                    }
                }
                return 1;
            }
            catch (Exception ex)
            {
                // Any exception, such as File.Copy failing, stops the remaining scales. It is
                // logged, recorded with status -1, and makes the method return -1.
                Messages = "传称异常：" + ex.Message;
                Km_Log.WriteLog(Messages, "");
                ErrCollention(Messages);
                BalanceResult.Message = Messages;
                BalanceResult.Status = -1;
                ListBalanceResult(BalanceResult);
                return -1;
            }
        }
        /// <summary>
        /// 生成传秤档案文件
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public override bool Balance_Exp(DataTable dt, IPModle mode = null)
        {
            StringBuilder plu = new StringBuilder();
            StringBuilder plu1 = new StringBuilder();
            string plufile = Km_BalanceParm.FileDir + @"\1901plu.txt";
            string plufileext = Km_BalanceParm.FileDir + @"\1901pluext.txt";
            bool iscomment = dt.Columns.Contains("item_component");
            string vip_price = "0";
            string vip_price1 = "0";
            string vip_price2 = "0";
            foreach (DataRow dr in dt.Rows)
            {
                // Every row in dt is considered, but a row is kept only with auto_flag "1" and
                // non-empty item_no and item_subno.
                if (dr["auto_flag"].ToString() != "1") continue; //选择传称
                if (dr["item_no"].ToString() == "") continue;
                if (dr["item_subno"].ToString() == "") continue;
                // Each product line is one comma-separated record. It starts with item_subno
                // twice, then two zeros and the name. Values are written as they are, so the order
                // of these appends is the record layout.
                plu.Append(dr["item_subno"].ToString() + ",");
                plu.Append(dr["item_subno"].ToString() + ",");
                plu.Append("0,");
                plu.Append("0,");
                // The name is item_name when FullName is "1", otherwise item_subname.
                plu.Append((Km_BalanceParm.FullName == "1" ? dr["item_name"].ToString() : dr["item_subname"].ToString()) + ",");
                string price;
                // The special price is used only when SpecPrice is "1" and spec_price is nonzero.
                // The result, rounded to two decimals, fills two consecutive fields.
                if (dr["spec_price"] == null || Km_ConverHelper.ToDecimal(dr["spec_price"]) == 0 || Km_BalanceParm.SpecPrice != "1")
                {
                    price = Math.Round(Km_ConverHelper.ToDecimal(dr["sale_price"]), 2).ToString("######0.00");
                }
                else
                {
                    price = Math.Round(Km_ConverHelper.ToDecimal(dr["spec_price"]), 2).ToString("######0.00");
                }
                plu.Append(price + ",");
                plu.Append(price + ",");
                // The three member prices are reset for each row. Each is filled only when the
                // table has the matching column, otherwise it stays "0".
                vip_price = "0";
                vip_price1 = "0";
                vip_price2 = "0";
                if (dt.Columns.Contains("vip_price"))
                {
                    vip_price = Math.Round(Km_ConverHelper.ToDecimal(dr["vip_price"]), 2).ToString("######0.00");
                }
                if (dt.Columns.Contains("vip_price1"))
                {
                    vip_price1 = Math.Round(Km_ConverHelper.ToDecimal(dr["vip_price1"]), 2).ToString("######0.00");
                }
                if (dt.Columns.Contains("vip_price2"))
                {
                    vip_price2 = Math.Round(Km_ConverHelper.ToDecimal(dr["vip_price2"]), 2).ToString("######0.00");
                }
                plu.Append(vip_price + ",");
                plu.Append(vip_price1 + ",");
                plu.Append(vip_price2 + ",");
                plu.Append("0,");
                plu.Append("0,");
                plu.Append("0,");
                plu.Append("0,");
                plu.Append("0,");
                plu.Append("0,");
                plu.Append("0,");
                plu.Append("0,");
                // flag2 maps "Z" or "1" to 0 and "J" or "2" to 1; any other value is written
                // unchanged.
                string staus = dr["flag2"].ToString();
                if (dr["flag2"].ToString() == "Z" || dr["flag2"].ToString() == "1")
                {
                    staus = "0";
                }
                else if (dr["flag2"].ToString() == "J" || dr["flag2"].ToString() == "2")
                {
                    staus = "1";
                }
                plu.Append(staus + ",");  //附加信息，对应称后台的“标签格式”
                plu.Append(dr["tare"].ToString() + ",");
                plu.Append("0,");
                plu.Append("0,");
                plu.Append(dr["unit_no"].ToString() + ",");
                plu.Append("1,");
                plu.Append("0,");
                plu.Append("0,");
                // The current time is stamped into every record in yyyy-MM-dd HH:mm:ss form.
                plu.Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + ",");
                plu.Append("1,");
                plu.Append("0,");
                plu.Append(dr["valid_days"].ToString() + ",");
                plu.Append(",");
                plu.Append("0,");
                plu.Append("0,");
                plu.Append("0,");
                plu.Append(",");
                // The numeric form of item_subno goes in this field, the same value that starts
                // each extension line.
                plu.Append(Km_ConverHelper.ToInt64(dr["item_subno"]).ToString() + ",");
                plu.Append("0,");
                plu.Append(",");
                plu.Append(",");
                plu.Append(",");
                plu.Append(",");
                plu.Append("0,");
                plu.Append("0,");
                plu.Append("0,");
                plu.Append(",");
                plu.Append("");
                plu.Append("\r\n");
                string comment;
                if (iscomment)
                {
                    comment = dr["item_component"].ToString();
                }
                else
                {
                    comment = "";
                }
                // An extension line is written only when at least one of component, other2 and
                // other3 is non-blank, in the form "code,component/other3/other2". For item_subno
                // 123, component "salt" and empty others, the line is "123,salt//".
                string other2 = dr["other2"].ToString();
                string other3 = dr["other3"].ToString();
                if (!string.IsNullOrWhiteSpace(comment) || !string.IsNullOrWhiteSpace(other2) || !string.IsNullOrWhiteSpace(other3))
                    plu1.AppendLine(Km_ConverHelper.ToInt64(dr["item_subno"]).ToString() + "," + comment + "/" + other3 + "/" + other2);
            }
            // Both files are written even when no row was exported.
            Writefile(plufile, plu.ToString());
            Writefile(plufileext, plu1.ToString());
            return true;
        }

        /// <summary>
        /// The text before '*' is the key matched against IPModle.BalanceType when scales are read
        /// and sent.
        /// </summary>
        public static string BalanceType = "1901:辉宏-HR0015*Km_Hr0015";
    }
}
