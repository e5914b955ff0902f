/*
 * Drives one model of networked label scale through four stdcall entry points in scsdll800.dll.
 * The scale list lives in scsdllx.ini as numbered sections that hold only an IP and a port. The
 * selection flag and the supplier, class, memo and department filters for each IP are kept in
 * Km_BalanceParm.IniFileName through GetIPMemo and SetIPMemo. Balance_Trans walks the shared
 * Km_BalanceParm.ListIPAddress and filters the item table for each chosen scale. It turns each row
 * into one comma-separated PLU line, tests the connection, sends the text and records one result
 * per IP.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Linq;

namespace veltaren.TelvaTo
{
    public class Km_Bc8000L2 : VeltaRenlass
    {
        /// <summary>
        /// The part before '*' is the display name that the factory and Balance_Trans match on. The
        /// part after it must equal this class name for the factory to create it.
        /// </summary>
        public static string BalanceType = "0505:石田BC-8000L2*Km_Bc8000L2";

        /// <summary>
        /// Every import returns a signed 64-bit code, and Balance_Trans treats a negative value as
        /// failure. The port is passed as a Double.
        /// </summary>
        [DllImport("scsdll800.dll", EntryPoint = "scTestConnectAstra", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern Int64 scTestConnectAstra(String IpAddress, Double PortNo);

        [DllImport("scsdll800.dll", EntryPoint = "scSendPluAstra", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern Int64 scSendPluAstra(String PluData, String IpAddress, Double PortNo,  Boolean showWindow);

        [DllImport("scsdll800.dll", EntryPoint = "scSendKeyAstra", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern Int64 scSendKeyAstra(String KeyData, String IpAddress, Double PortNo);

        [DllImport("scsdll800.dll", EntryPoint = "scDeleteDataAstra", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern Int64 scDeleteDataAstra(String IpAddress, Double PortNo);

        /// <summary>
        /// Runs from the base constructor and replaces the base defaults without calling them, so
        /// Messages, AllIpFile and IpIniStr are left null.
        /// </summary>
        public override void IniDefaultStr()
        {
            this.DefaultIpFile = Km_BalanceParm.FileDir + "\\scsdllx.ini";
            this.DefaultPlu = Km_BalanceParm.FileDir + "\\plu.txt";
            this.DefaultMemo = "本款秤支持直接传秤，配置文件" + this.DefaultIpFile;
            this.DefaultNotes = "确保程序目录下存在接口文件scsdllx.dll，需要设置正确的IP地址和端口号即可。";
            this.ShowIniFile = false;
        }

        public override List<IPModle> GetIpByIniFile()
        {
            Km_IniFile km_file = new Km_IniFile();
            List<IPModle> ListIpMod = new List<IPModle>();
            // When the file is missing, a one-scale template is written and an empty list is
            // returned. The template is read only on the next call.
            if (!File.Exists(DefaultIpFile))
            {
                FileStream f = new FileStream(DefaultIpFile, FileMode.Create, FileAccess.ReadWrite);
                StreamWriter s = new StreamWriter(f);
                string str = "\r\n[CONFIG]\r\n多秤传输=1\r\n[1]\r\n;设置石田BC-8000L2秤的IP地址\r\n石田秤IP地址=192.168.252.250\r\n;设置石田BC-8000L2秤的端口号\r\nPORT=7061\r\nTxFile=JHScaleT.txt";

                s.Write(str);
                s.Flush();
                s.Close();
            }
            else
            {
                // Sections "1" to "49" are read in order, and the scan stops at the first one
                // without an IP, so a gap hides every later scale.
                for (int i = 1; i < 50; i++)
                {
                    string strIpAddress = km_file.ReadStringByFile(DefaultIpFile, i.ToString(), "石田秤IP地址", "");

                    if (strIpAddress == "")
                    {
                        break; //不查询后面了
                    }

                    string balanceName = BalanceType.Substring(0, BalanceType.IndexOf("*"));
                    // IsChoose comes from the main INI, under the display-name section with key
                    // IP+"Flag", and defaults to "1". BalanceName here is the section number.
                    IPModle modIp = new IPModle()
                    {
                        IPAddress = strIpAddress,
                        IsChoose = km_file.ReadStringByFile(Km_BalanceParm.IniFileName, BalanceType.Substring(0, BalanceType.IndexOf("*")), strIpAddress + "Flag", "1"),
                        BalanceType = balanceName,
                        BalanceName = i.ToString(),
                        Port = km_file.ReadStringByFile(DefaultIpFile, i.ToString(), "PORT", "")
                    };
                    // Fills in supplier, class, memo and department from the main INI, keyed by
                    // this IP.
                    GetIPMemo(modIp);
                    ListIpMod.Add(modIp);
                }
            }
            return ListIpMod;
        }

        public override void SetIpToIniFile(List<IPModle> ipLIst)
        {
            // A null or empty list removes the file, so the next GetIpByIniFile writes a fresh
            // template.
            if (ipLIst == null || ipLIst.Count == 0)
            {
                File.Delete(DefaultIpFile);
                return;
            }

            File.Delete(DefaultIpFile);
            Km_IniFile km_ini = new Km_IniFile(Km_BalanceParm.IniFileName);
            StringBuilder ip_text = new StringBuilder();
            if (ipLIst.Count() > 0)
            {
                ip_text.Append("\r\n");
                ip_text.Append("[CONFIG]\r\n");
                // This count is what Balance_Trans checks before it sends anything.
                ip_text.Append("多秤传输=" + ipLIst.Count().ToString() + "\r\n");

                string balanceName = BalanceType.Substring(0, BalanceType.IndexOf("*"));

                for (int i = 0; i < ipLIst.Count(); i++)
                {
                    string strCommIP = ipLIst[i].IPAddress;
                    string strport = ipLIst[i].Port;

                    ip_text.Append("[" + (i + 1).ToString() + "]" + "\r\n".ToString());
                    ip_text.Append(";设置石田BC-8000L2秤的IP地址\r\n石田秤IP地址=" + strCommIP + "\r\n");
                    ip_text.Append(";设置石田BC-8000L2秤的端口号\r\nPORT=" + strport + "\r\n");

                    IPModle modIp = ipLIst[i];
                    // The filters and the selection flag for each IP go to the main INI.
                    // scsdllx.ini receives only the IP and port.
                    SetIPMemo(modIp);
                    km_ini.WriteString(balanceName, modIp.IPAddress + "Flag", modIp.IsChoose);
                }
                // IpIniStr keeps the generated text, which is written below as UTF-16. The
                // template in GetIpByIniFile is written with StreamWriter's default UTF-8.
                this.IpIniStr = ip_text.ToString();
            }

            StreamWriter sw = new StreamWriter(new FileStream(DefaultIpFile, FileMode.OpenOrCreate, FileAccess.ReadWrite), Encoding.Unicode);
            sw.Write(this.IpIniStr);
            sw.Flush();
            sw.Close();
        }

        /// <summary>
        /// 多秤传输信息
        /// </summary>
        /// <param name="dt">要传输的数据</param>
        /// <returns>0传输失败 1传输成功</returns>
        public override int Balance_Trans(DataTable dt)
        {
            if (File.Exists(Km_BalanceParm.FileDir + "\\scsdllx.ini"))
                File.Copy(Km_BalanceParm.FileDir + "\\scsdllx.ini", Km_BalanceParm.FileDir + "\\scsdllx8000l2.ini", true);
            Km_IniFile ini = new Km_IniFile();
            string nws_num = ini.ReadStringByFile(DefaultIpFile, "CONFIG", "多秤传输", "0");
            BalanceResult = new Model.RespBalanceResult();

            // A missing file or key reads as "0". The method then stops with -1 and one error
            // result before contacting any scale.
            if (nws_num == "0" || nws_num == "")
            {
                Messages = "石田BC-8000L2执行出错,请先在配置文件\r\n" + Km_BalanceParm.FileDir + "\\scsdllx.ini\r\n中的\r\n[CONFIG]\r\n多秤传输=\r\n项设置正确的秤数量！";
                ErrCollention(Messages);
                BalanceResult.Message = Messages;
                BalanceResult.Status = -1;
                ListBalanceResult(BalanceResult);
                return -1;
            }

            DataRow[] drResult;
            //传秤楠软件里的IP变量
            for (int Num_Nyals = 0; Num_Nyals < Km_BalanceParm.ListIPAddress.Count; Num_Nyals++)
            {

                //传IP 变量
                if (Km_BalanceParm.ListIPAddress[Num_Nyals].IsChoose == "1" && Km_BalanceParm.ListIPAddress[Num_Nyals].BalanceType == "0505:石田BC-8000L2")
                {
                    // Reached only for entries that are selected and typed as this model. Other
                    // scales in the shared list belong to other drivers.
                    string IpAddress = Km_BalanceParm.ListIPAddress[Num_Nyals].IPAddress;

                    // GetFilterRows applies this scale's supplier, class and department filters.
                    drResult = this.GetFilterRows(dt, Km_BalanceParm.ListIPAddress[Num_Nyals]);

                    BalanceResult = new Model.RespBalanceResult();
                    BalanceResult.Ip = IpAddress;

                    BalanceResult.Port = Km_BalanceParm.ListIPAddress[Num_Nyals].Port.ToString();
                    // ItemCount is the filtered row count, which still includes rows skipped below
                    // for auto_flag or a blank item_subno.
                    BalanceResult.ItemCount = drResult.Length.ToString();

                    StringBuilder nwPlu = new StringBuilder();

                    string nwitem_no;
                    string price;
                    foreach (DataRow dr in drResult)
                    {
                        nwitem_no = dr["item_subno"].ToString().Trim();
                        if (dr["auto_flag"].ToString() != "1" || nwitem_no == "") //不传的商品不传
                            continue;

                        // Left-pads the item code with zeros and keeps the last six characters:
                        // "123" becomes "000123", while "12345678" becomes "345678".
                        nwitem_no = ("000000" + nwitem_no).Substring(("000000" + nwitem_no).Length - 6, 6);

                        string nwid = "";

                        nwid = dr["id"].ToString();

                        nwPlu.Append(nwid + ",");
                        // A weighing value of "1" is sent as 0, and any other value as 1.
                        nwPlu.Append(dr["weighing"].ToString() == "1" ? "0" : "1");
                        nwPlu.Append(",");
                        // The special price is used only when it is non-zero and
                        // Km_BalanceParm.SpecPrice is "1". Otherwise the sale price is used.
                        if (dr["spec_price"] == null || Km_ConverHelper.ToDecimal(dr["spec_price"]) == 0 || Km_BalanceParm.SpecPrice != "1")
                        {
                            // Rounds to two places and scales to cents: 12.5 gives 1250.00,
                            // formatted as "1250". The all-# format prints nothing for zero, so a
                            // zero price leaves the field empty.
                            price = (Math.Round(Km_ConverHelper.ToDecimal(dr["sale_price"]), 2) * 100).ToString("########");
                        }
                        else
                        {
                            price = (Math.Round(Km_ConverHelper.ToDecimal(dr["spec_price"]), 2) * 100).ToString("########");
                        }
                        nwPlu.Append(price + ",");
                        nwPlu.Append("0,0,1,");

                        string strEffectiveDate = dr["valid_days"].ToString();
                        if (string.IsNullOrEmpty(strEffectiveDate))
                        {
                            strEffectiveDate = "0";
                        }
                        // A blank valid_days is sent as 0.
                        nwPlu.Append(Km_ConverHelper.ToInt64(strEffectiveDate).ToString() + ",");

                        nwPlu.Append("0,"); // 5,
                        nwPlu.Append("1,");
                        nwPlu.Append("0,"); // 7,
                        nwPlu.Append("0,");
                        nwPlu.Append("0,");
                        nwPlu.Append(nwitem_no + ","); //商品货号
                        nwPlu.Append("0,"); //货架数
                        nwPlu.Append("0,"); //最低销售数量
                        nwPlu.Append("4,"); //大小票选择	
                        nwPlu.Append(nwitem_no + ","); //单品条码
                        nwPlu.Append("1,");//货号小数位数
                        nwPlu.Append("2,");//销售数量小数位数
                        nwPlu.Append(dr["item_name"].ToString().Trim()); //品名
                        // Each record ends with a line feed. The item name is the last field and
                        // has no trailing comma.
                        nwPlu.Append(Convert.ToChar(0x0A));
                    }

                    // The configured Port is used; a blank or non-numeric one falls back to 7061.
                    Double port = Km_ConverHelper.ToDouble(Km_BalanceParm.ListIPAddress[Num_Nyals].Port);
                    if (port == 0) port = 7061;
                    // The connection test runs before every send, and a failed test skips sending
                    // to that scale.
                    if (scTestConnectAstra(IpAddress, port) < 0)
                    {
                        // Messages is assigned before ErrCollention because that method logs
                        // Messages rather than its argument.
                        Messages = "号秤[IP=" + IpAddress + "连接错误！";
                        ErrCollention(Messages);
                        BalanceResult.Message = Messages;
                        BalanceResult.Status = -1;
                        ListBalanceResult(BalanceResult);
                    }
                    else if (scSendPluAstra(nwPlu.ToString(), IpAddress, port, false) < 0)
                    {
                        Messages = "号秤[IP=" + IpAddress + "传秤错误！";
                        ErrCollention(Messages);
                        BalanceResult.Message = Messages;
                        BalanceResult.Status = -1;
                        ListBalanceResult(BalanceResult);
                    }
                    else
                    {
                        Messages = "号秤[IP=" + IpAddress + "传秤完成！";
                        ErrCollention(Messages);
                        BalanceResult.Message = Messages;
                        BalanceResult.Status = 1;
                        ListBalanceResult(BalanceResult);
                    }
                }
            }

            // Returns 1 even when some or all scales failed. The status of each scale is in
            // Km_BalanceParm.ListBalanceResult.
            return 1;
        }
    }
}
