/*
 * Connects the scale type keyed "0504" to the same native send export as the "0502" type, but with
 * its own address file layout and a longer record. GetIpByIniFile makes sure the per-type file
 * exists and reads one IP per numbered section. SetIpToIniFile writes the count and IPs back as
 * UTF-16 text, with selection flags kept in Km_BalanceParm.IniFileName keyed by IP. Balance_Trans
 * needs that file and checks its scale count. It then builds one PLU text block per selected
 * scale, sends it to a fixed port and waits before moving on to the next scale.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

//石田BC4000秤接口文件
namespace veltaren.TelvaTo
{
    public class Km_Stbc4000 : VeltaRenlass
    {

        [DllImport("scsdll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern long scSendPluAstra(string PluData, string IpAddress, double PortNo);

        /// <summary>
        /// The same export bound with an int port; Balance_Trans sends through this binding.
        /// </summary>
        [DllImport("scsdll.dll", EntryPoint = "scSendPluAstra", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int scSendPluAstraIntPort(string PluData, string IpAddress, int PortNo);

        /// <summary>
        /// The part before the asterisk is the type key on each IPModle and the flag section name;
        /// "0504" also names the address file.
        /// </summary>
        public static string BalanceType = "0504:石田BC-4000*Km_Stbc4000";


        public override void IniDefaultStr()
        {
            // Must stay equal to the path Balance_Trans derives: FileDir\scaleaddress4000 plus
            // "0504" plus ".ini".
            DefaultIpFile = Km_BalanceParm.FileDir + "\\scaleaddress40000504.ini";
            AllIpFile = "scaleaddress4000.ini";
            DefaultPlu = Km_BalanceParm.FileDir + "\\plu.txt";
            DefaultMemo = "本款秤支持直接传秤，配置文件" + DefaultIpFile;
            DefaultNotes = "确保程序目录下存在接口文件scsdll.dll，需要设置正确的多秤传输数和IP地址即可。";
        }

        public override List<IPModle> GetIpByIniFile()
        {
            Km_IniFile km_iniFile = new Km_IniFile();
            List<IPModle> listIPModle = new List<IPModle>();
            // A missing per-type file is seeded from the shared AllIpFile when that exists,
            // without overwriting.
            if (!File.Exists(DefaultIpFile))
            {
                if (File.Exists(AllIpFile))
                {
                    File.Copy(AllIpFile, DefaultIpFile, false);
                }                
            }

            if (!File.Exists(DefaultIpFile))
            {
                // The template is written with Encoding.Unicode (UTF-16 with a byte-order mark),
                // as SetIpToIniFile also writes. It stores each IP under the same key that
                // GetIpByIniFile reads below.
                StreamWriter sw = new StreamWriter(new FileStream(DefaultIpFile, FileMode.Create, FileAccess.ReadWrite), Encoding.Unicode);
                string temp = "[CONFIG]\r\n多秤传输=3\r\n\r\n[1]\r\n石田秤IP地址=192.168.252.100\r\n\r\n[2]\r\n石田秤IP地址=192.168.252.26\r\n\r\n[3]\r\n石田秤IP地址=192.168.252.101\r\n";

                sw.Write(temp);
                sw.Flush();
                sw.Close();
            }
            if (File.Exists(DefaultIpFile))
            {
                string balanceType = BalanceType.Substring(0, BalanceType.IndexOf("*"));
                // Reads sections "1" to "50" in order and stops at the first with no IP under that
                // key, so the numbering must be unbroken.
                for (int i = 1; i <= 50; i++)
                {
                    string readIP = km_iniFile.ReadStringByFile(DefaultIpFile, i.ToString(), "石田秤IP地址", "");
                    if (readIP == "")
                    {
                        break;
                    }
                    else
                    {
                        // A scale with no stored flag defaults to selected ("1"); PORT is read
                        // with an empty fallback, and the template writes no PORT key.
                        IPModle Modle = new IPModle
                        {
                            IPAddress = readIP,
                            IsChoose = km_iniFile.ReadStringByFile(Km_BalanceParm.IniFileName, balanceType, readIP + "Flag", "1"),
                            BalanceType = balanceType,
                            BalanceName = i.ToString(),
                            Port = km_iniFile.ReadStringByFile(DefaultIpFile, i.ToString(), "PORT", ""),
                        };

                        GetIPMemo(Modle);

                        listIPModle.Add(Modle);
                    }
                }
            }

            return listIPModle;
        }

        /// <summary>
        /// A null or empty list returns at once and leaves the file untouched; otherwise the file
        /// is rebuilt from scratch.
        /// </summary>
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
            Km_IniFile km_iniFile = new Km_IniFile();

            // The count key holds the list length, which Balance_Trans checks before sending; each
            // section gets only the IP, so ports and names in the list are not written here.
            string iniFileBegin = "[CONFIG]\r\n多秤传输=" + ipLIst.Count.ToString() + "\r\n";
             string iniFileEnd = "";

            string balanceType = BalanceType.Substring(0, BalanceType.IndexOf("*"));
            for (int i = 0; i < ipLIst.Count; i++)
            {
                IPModle Modle = ipLIst[i];

                SetIPMemo(Modle);

                // Flags are stored per IP address, so duplicate addresses share one flag, with the
                // last write winning.
                km_iniFile.WriteStringByFile(Km_BalanceParm.IniFileName, balanceType, Modle.IPAddress + "Flag", Modle.IsChoose);

                iniFileEnd += "\r\n[" + (i + 1).ToString() + "]\r\n石田秤IP地址=" + Modle.IPAddress + "\r\n";
            }
            // FileMode.Create truncates the file, dropping sections beyond the new count.
            StreamWriter sw = new StreamWriter(new FileStream(DefaultIpFile, FileMode.Create, FileAccess.ReadWrite), Encoding.Unicode);
            sw.Write(iniFileBegin + iniFileEnd);
            sw.Flush();
            sw.Close();
        }

        /// <summary>
        /// Returns -1 when the stored count is "0"; otherwise it returns 1, with failed sends
        /// reported through ErrCollention rather than through the return value.
        /// </summary>
        public override int Balance_Trans(DataTable dt)
        {
            string copyFilename = Km_BalanceParm.FileDir + "\\scaleaddress4000" + BalanceType.Substring(0, 4) + ".ini";
            // Throws if the per-type file is absent; otherwise it overwrites
            // FileDir\scaleaddress4000.ini with that file before the count check.
            File.Copy(copyFilename, Km_BalanceParm.FileDir + "\\scaleaddress4000.ini",true);            

            Km_IniFile km_iniFile = new Km_IniFile(copyFilename);
            // The fallback passed in is "0", so the transfer also stops here when the count read
            // is "0".
            if (km_iniFile.ReadString("CONFIG", "多秤传输", "0") == "0")
            {
                Messages = "请先在配置文件\r\n" + copyFilename + "\r\n中的\r\n[CONFIG]\r\n多秤传输=\r\n项设置正确的秤数量！";
                ErrCollention(Messages);
                return -1;
            }

            // Selected means IsChoose is exactly "1" and the type key matches this class.
            List<IPModle> IPList = Km_BalanceParm.ListIPAddress.Where(p => p.IsChoose == "1" && p.BalanceType == (BalanceType.Substring(0, BalanceType.IndexOf("*")))).ToList();

            for (int i = 0; i < IPList.Count; i++)
            {
                DataRow[] rows = GetFilterRows(dt, IPList[i]);

                StringBuilder sb = new StringBuilder();
                foreach (DataRow row in rows)
                {
                    // Skips rows without auto_flag "1" or with an empty item_subno.
                    if (row["auto_flag"].ToString() != "1" || row["item_subno"].ToString() == "")
                        continue;

                    sb.Append(row["id"].ToString() + ",");

                    // Weighing "1" is sent as "0", anything else as "1".
                    sb.Append((row["weighing"].ToString() == "1" ? "0" : "1") + ",");

                    string sale_price;
                    // The special price applies only when it is non-zero and SpecPrice is "1"; the
                    // price is sent in hundredths, e.g. 8.5 becomes "850".
                    if (row["spec_price"] == null || Km_ConverHelper.ToDecimal(row["spec_price"]) == 0M || Km_BalanceParm.SpecPrice != "1")
                    {
                        sale_price = (Math.Round(Km_ConverHelper.ToDecimal(row["sale_price"]), 2) * 100M).ToString("#######0");
                    }
                    else
                    {
                        sale_price = (Math.Round(Km_ConverHelper.ToDecimal(row["spec_price"]), 2) * 100M).ToString("#######0");
                    }
                    sb.Append(sale_price + ",");

                    sb.Append("0,0,1,");

                    sb.Append(row["valid_days"].ToString() + ",");

                    sb.Append("0,");//包装形式编号
                    sb.Append(row["item_subno"].ToString() + ",");

                    sb.Append("0,0,0,");

                    sb.Append(row["item_subno"].ToString() + ",");

                    // This block has four constants where the "0502" record has two, so each
                    // record here has 18 fields, with the name last.
                    sb.Append("0,0,0,1,");

                    string item_name;
                    if (Km_BalanceParm.FullName == "1")
                    {
                        item_name = row["item_name"].ToString();
                    }
                    else
                    {
                        item_name = row["item_subname"].ToString();
                    }

                    sb.Append(item_name);

                    // A bare line feed ends each record; one block per scale is sent.
                    sb.Append("\n");
                }
                //以下调用秤的接口
                long txtResult = scSendPluAstraIntPort(sb.ToString(), IPList[i].IPAddress, 7061);
                // The ten-second pause follows every send, failed or not, so three selected scales
                // take at least 30 seconds; the port passed above is fixed, and the IPModle Port
                // is not used.
                System.Threading.Thread.Sleep(10000);
                // Only a negative result is reported; a successful send adds no message for this
                // type.
                if (txtResult < 0)
                {
                    Messages = "IP[" + IPList[i].IPAddress + "]传送商品资料失败！";
                    ErrCollention(Messages);
                    continue;
                }
            }
            return 1;
        }
    }
}
