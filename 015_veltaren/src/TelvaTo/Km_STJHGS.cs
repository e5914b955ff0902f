/*
 * Connects the scale type keyed "0501" to the native PLU send export, in the same shape as the
 * "0502" type: IP and PORT per numbered section, a THREADNUM count, and a 16-field comma-separated
 * record per item. GetIpByIniFile makes sure FileDir\scaleaddress30000501.ini exists, seeding it
 * from the shared file or a template, and loads its sections; SetIpToIniFile rewrites it.
 * Balance_Trans needs that file. It copies the file over the shared FileDir\scaleaddress3000.ini,
 * which the "0502" transfer also overwrites, and sends each selected scale its own block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

//石田简化格式秤接口文件
namespace veltaren.TelvaTo
{
    public class Km_Stjhgs : VeltaRenlass
    {
        /// <summary>
        /// The export takes an int port; the long-taking wrapper casts down to int and returns the
        /// result widened, and Balance_Trans treats any negative value as failure.
        /// </summary>
        [DllImport("scsdll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "scSendPluAstra")]
        private static extern int scSendPluAstraNative(string PluData, string IpAddress, int PortNo);

        public static long scSendPluAstra(string PluData, string IpAddress, long PortNo)
        {
            return scSendPluAstraNative(PluData, IpAddress, (int)PortNo);
        }

        /// <summary>
        /// The text before the asterisk is the type key set on each IPModle and the section name
        /// for flags; "0501" is the code appended to file names.
        /// </summary>
        public static string BalanceType = "0501:石田(简化格式)*Km_Stjhgs";


        public override void IniDefaultStr()
        {
            // Shares the 3000 prefix with the "0502" type but differs by the four-character code,
            // which Balance_Trans appends to find this same file.
            DefaultIpFile = Km_BalanceParm.FileDir + "\\scaleaddress30000501.ini";
            AllIpFile = "scaleaddress3000.ini";
            DefaultPlu = Km_BalanceParm.FileDir + "\\plu.txt";
            DefaultMemo = "本款秤支持直接传秤，配置文件" + DefaultIpFile;
            DefaultNotes = "确保程序目录下存在接口文件scsdll.dlll，需要设置正确的多秤传输数和IP地址即可。";
        }

        public override List<IPModle> GetIpByIniFile()
        {
            Km_IniFile km_iniFile = new Km_IniFile();
            List<IPModle> listIPModle = new List<IPModle>();

            // A missing per-type file is first seeded from the shared AllIpFile, if present; an
            // existing file is never overwritten by the copy.
            if (!File.Exists(DefaultIpFile))
            {
                if (File.Exists(AllIpFile))
                {
                    File.Copy(AllIpFile, DefaultIpFile, false);
                }                
            }

            // With no shared file either, a three-scale template is written in the default UTF-8
            // encoding.
            if (!File.Exists(DefaultIpFile))
            {
                StreamWriter sw = new StreamWriter(new FileStream(DefaultIpFile, FileMode.Create, FileAccess.ReadWrite));
                string temp = "[CONFIG]\r\nTHREADNUM=3\r\n\r\n[1]\r\nIP=192.168.252.100\r\nPORT=50021\r\n[2]\r\nIP=192.168.252.26\r\nPORT=50021\r\n[3]\r\nIP=192.168.252.101\r\nPORT=50021\r\n";
                sw.Write(temp);
                sw.Flush();
                sw.Close();
            }
            if (File.Exists(DefaultIpFile))
            {
                string balanceType = BalanceType.Substring(0, BalanceType.IndexOf("*"));
                // Sections "1" to "50" are read until the first one without an IP, so entries
                // after a gap are never loaded.
                for (int i = 1; i <= 50; i++)
                {
                    string readIP = km_iniFile.ReadStringByFile(DefaultIpFile, i.ToString(), "IP", "");
                    if (readIP == "")
                    {
                        break;
                    }
                    else
                    {
                        // IsChoose defaults to "1", so scales without a stored flag come back
                        // selected; BalanceName is the section number.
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
        /// A null or empty list returns without touching the file.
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

            // For a list of three, the header reads THREADNUM=3 followed by type=FBX; the sections
            // below are numbered from 1 by list position, not by the entries' BalanceName.
            string iniFileBegin = "[CONFIG]\r\nTHREADNUM=" + ipLIst.Count.ToString() + "\r\ntype=FBX\r\n";
            string iniFileEnd = "";

            string balanceType = BalanceType.Substring(0, BalanceType.IndexOf("*"));
            for (int i = 0; i < ipLIst.Count; i++)
            {
                IPModle Modle = ipLIst[i];

                SetIPMemo(Modle);

                // Flags are keyed by IP in the shared settings file, so entries with the same
                // address overwrite each other's flag.
                km_iniFile.WriteStringByFile(Km_BalanceParm.IniFileName, balanceType, Modle.IPAddress + "Flag", Modle.IsChoose);

                iniFileEnd += "\r\n[" + (i + 1).ToString() + "]\r\nIP=" + Modle.IPAddress + "\r\nPORT=" + Modle.Port + "\r\nNAME=" + Modle.BalanceName + "\r\n";
            }
            // FileMode.Create truncates, so the file holds only the sections just built.
            StreamWriter sw = new StreamWriter(new FileStream(DefaultIpFile, FileMode.Create, FileAccess.ReadWrite));
            sw.Write(iniFileBegin + iniFileEnd);
            sw.Flush();
            sw.Close();
        }

        /// <summary>
        /// Returns -1 if the scale count check fails, and 1 otherwise, whether or not each send
        /// succeeded.
        /// </summary>
        public override int Balance_Trans(DataTable dt)
        {
            // "0501" is appended here, giving FileDir\scaleaddress30000501.ini; File.Copy throws
            // if that file is missing, and otherwise it overwrites the shared copy.
            string copyFilename = Km_BalanceParm.FileDir + "\\scaleaddress3000" + BalanceType.Substring(0, 4)+ ".ini";            
            File.Copy(copyFilename, Km_BalanceParm.FileDir + "\\scaleaddress3000.ini", true);
           
            Km_IniFile km_iniFile = new Km_IniFile(copyFilename);
            // A count that reads as "0", the fallback value, ends the transfer before any scale is
            // contacted.
            if (km_iniFile.ReadString("CONFIG", "THREADNUM", "0") == "0")
            {
                Messages = "请先在配置文件\r\n" + copyFilename + "\r\n中的\r\n[CONFIG]\r\nTHREADNUM=\r\n项设置正确的秤数量！";
                ErrCollention(Messages);
                return -1;
            }

            // Keeps scales whose IsChoose is exactly "1" and whose type key matches this class.
            List<IPModle> IPList = Km_BalanceParm.ListIPAddress.Where(p => p.IsChoose == "1" && p.BalanceType == (BalanceType.Substring(0, BalanceType.IndexOf("*")))).ToList();

            for (int i = 0; i < IPList.Count; i++)
            {
                DataRow[] rows = GetFilterRows(dt, IPList[i]);

                StringBuilder sb = new StringBuilder();
                foreach (DataRow row in rows)
                {
                    // Rows need auto_flag "1" and a non-empty item_subno to be sent.
                    if (row["auto_flag"].ToString() != "1" || row["item_subno"].ToString() == "")
                        continue;

                    sb.Append(row["id"].ToString() + ",");

                    // Weighing "1" maps to "0", any other value to "1".
                    sb.Append((row["weighing"].ToString() == "1" ? "0" : "1") + ",");

                    string sale_price;
                    // The special price is chosen only when it is non-zero and SpecPrice is "1";
                    // e.g. 0.999 rounds to 1.00 and is sent as "100".
                    if (row["spec_price"] == null || Km_ConverHelper.ToDecimal(row["spec_price"]) == 0M || Km_BalanceParm.SpecPrice != "1")
                    {
                        sale_price = (Math.Round(Km_ConverHelper.ToDecimal(row["sale_price"]), 2) * 100M).ToString("#######0");
                    }
                    else
                    {
                        sale_price = (Math.Round(Km_ConverHelper.ToDecimal(row["spec_price"]), 2) * 100M).ToString("#######0");
                    }
                    sb.Append(sale_price + ",");

                    // Together with the appends around it, each record has 16 fields, with
                    // item_subno in the ninth and thirteenth places and the name last.
                    sb.Append("0,0,1,");
                    sb.Append(row["valid_days"].ToString() + ",");
                    sb.Append("0,");//包装形式编号
                    sb.Append(row["item_subno"].ToString() + ",");

                    sb.Append("0,0,0,");

                    sb.Append(row["item_subno"].ToString() + ",");

                    sb.Append("0,0,");

                    string item_name;
                    // FullName "1" chooses item_name; any other value chooses item_subname.
                    if (Km_BalanceParm.FullName == "1")
                    {
                        item_name = row["item_name"].ToString();
                    }
                    else
                    {
                        item_name = row["item_subname"].ToString();
                    }

                    sb.Append(item_name);

                    // Records end in a bare line feed, and a scale's whole block is sent at once.
                    sb.Append("\n");
                }
                //以下调用秤的接口
                if (scSendPluAstra(sb.ToString(), IPList[i].IPAddress, Km_ConverHelper.ToInt64(IPList[i].Port)) < 0)
                {
                    // A negative return is reported for this IP, and the loop moves on to the next
                    // scale.
                    Messages = "IP[" + IPList[i].IPAddress + "]传送商品资料失败！";
                    ErrCollention(Messages);
                    continue;
                }
                else
                {
                    Messages = "IP[" + IPList[i].IPAddress + "]传输完成！";
                    ErrCollention(Messages);
                }
            }
            return 1;
        }
    }
}
