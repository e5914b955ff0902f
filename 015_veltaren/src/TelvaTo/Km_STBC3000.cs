/*
 * Connects the scale type keyed "0502" to a native library that takes a block of comma-separated
 * PLU text and sends it to a scale at an IP address and port. IniDefaultStr sets the per-type file
 * paths first. GetIpByIniFile then makes sure the per-type address file exists and reads its
 * numbered sections into IPModle entries, and SetIpToIniFile writes an edited list back.
 * Balance_Trans needs that file, checks its scale count, and for each selected scale builds one
 * text block from the filtered item rows and sends it in a single call. Selection flags are kept
 * apart from the address file, in Km_BalanceParm.IniFileName, keyed by IP address.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;


//石田BC3000秤接口文件
namespace veltaren.TelvaTo
{
    public class Km_Stbc3000 : VeltaRenlass
    {
        /// <summary>
        /// Binds the library export by explicit entry point with an int port; the public wrapper
        /// below takes a long and narrows it with an int cast before the call.
        /// </summary>
        [DllImport("scsdll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "scSendPluAstra")]
        private static extern int scSendPluAstraNative(string PluData, string IpAddress, int PortNo);

        /// <summary>
        /// Returns the native int result widened to long; Balance_Trans treats any negative value
        /// as a failed send.
        /// </summary>
        public static long scSendPluAstra(string PluData, string IpAddress, long PortNo)
        {
            return scSendPluAstraNative(PluData, IpAddress, (int)PortNo);
        }

        /// <summary>
        /// The text before the asterisk is the type key stored on each IPModle and used as the
        /// section name for selection flags; its first four characters, "0502", also name the
        /// per-type address file.
        /// </summary>
        public static string BalanceType = "0502:石田BC-3000*Km_Stbc3000";


        /// <summary>
        /// DefaultIpFile here is the same path Balance_Trans rebuilds from the first four
        /// characters of BalanceType, so both must change together.
        /// </summary>
        public override void IniDefaultStr()
        {
            DefaultIpFile = Km_BalanceParm.FileDir + "\\scaleaddress30000502.ini";
            AllIpFile = "scaleaddress3000.ini";
            DefaultPlu = Km_BalanceParm.FileDir + "\\plu.txt";
            DefaultMemo = "本款秤支持直接传秤，配置文件" + DefaultIpFile;
            DefaultNotes = "确保程序目录下存在接口文件scsdll.dlll，需要设置正确的多秤传输数和IP地址即可。";
        }

        /// <summary>
        /// Builds the scale list from the address file, creating that file first when it is absent
        /// so later reads and Balance_Trans have something to open.
        /// </summary>
        public override List<IPModle> GetIpByIniFile()
        {
            Km_IniFile km_iniFile = new Km_IniFile();
            List<IPModle> listIPModle = new List<IPModle>();
            // When the per-type file is missing, it is seeded from the shared AllIpFile if that
            // exists; the copy never overwrites.
            if (!File.Exists(DefaultIpFile))
            {
                if (File.Exists(AllIpFile))
                {
                    File.Copy(AllIpFile, DefaultIpFile, false);
                }                
            }

            // Still missing means there was no shared file either, so a three-section template is
            // written with the default StreamWriter encoding (UTF-8).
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
                // Sections "1" to "50" are read in order, and reading stops at the first section
                // with no IP, so a gap in the numbering ends the list and later sections are
                // ignored.
                for (int i = 1; i <= 50; i++)
                {
                    string readIP = km_iniFile.ReadStringByFile(DefaultIpFile, i.ToString(), "IP", "");
                    if (readIP == "")
                    {
                        break;
                    }
                    else
                    {
                        // IsChoose falls back to "1", so a scale with no stored flag starts out
                        // selected; BalanceName is just the section number.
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
        /// Rewrites the whole address file from the list; a null or empty list returns early and
        /// leaves the existing file as it is.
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

            // THREADNUM is set to the list length, e.g. two entries give THREADNUM=2 with sections
            // [1] and [2], which is the count Balance_Trans later checks.
            string iniFileBegin = "[CONFIG]\r\nTHREADNUM=" + ipLIst.Count.ToString() + "\r\ntype=FBX\r\n";
            string iniFileEnd = "";

            string balanceType = BalanceType.Substring(0, BalanceType.IndexOf("*"));
            for (int i = 0; i < ipLIst.Count; i++)
            {
                IPModle Modle = ipLIst[i];

                SetIPMemo(Modle);

                // Flags are keyed by IP address, so two entries sharing one address also share one
                // stored flag, and the later entry's value wins.
                km_iniFile.WriteStringByFile(Km_BalanceParm.IniFileName, balanceType, Modle.IPAddress + "Flag", Modle.IsChoose);

                iniFileEnd += "\r\n[" + (i + 1).ToString() + "]\r\nIP=" + Modle.IPAddress + "\r\nPORT=" + Modle.Port + "\r\nNAME=" + Modle.BalanceName + "\r\n";
            }
            // FileMode.Create truncates the old file, so sections beyond the new count are
            // dropped.
            StreamWriter sw = new StreamWriter(new FileStream(DefaultIpFile, FileMode.Create, FileAccess.ReadWrite));
            sw.Write(iniFileBegin + iniFileEnd);
            sw.Flush();
            sw.Close();
        }

        /// <summary>
        /// Returns -1 only when the scale count check fails; otherwise it returns 1 even if some
        /// sends failed, since those are only passed to ErrCollention and the loop moves on.
        /// </summary>
        public override int Balance_Trans(DataTable dt)
        {
            // With BalanceType starting "0502" this gives FileDir\scaleaddress30000502.ini, the
            // same file as DefaultIpFile; File.Copy throws if it does not exist yet, and otherwise
            // it overwrites the shared scaleaddress3000.ini.
            string copyFilename = Km_BalanceParm.FileDir + "\\scaleaddress3000" + BalanceType.Substring(0, 4)+ ".ini";
            File.Copy(copyFilename, Km_BalanceParm.FileDir + "\\scaleaddress3000.ini",true);
            Km_IniFile km_iniFile = new Km_IniFile(copyFilename);
            // A count read as "0", which is also the fallback passed in, stops the transfer before
            // any scale is contacted.
            if (km_iniFile.ReadString("CONFIG", "THREADNUM", "0") == "0")
            {
                Messages = "请先在配置文件\r\n" + copyFilename + "\r\n中的\r\n[CONFIG]\r\nTHREADNUM=\r\n项设置正确的秤数量！";
                ErrCollention(Messages);
                return -1;
            }

            // Only scales of this type whose IsChoose is exactly "1" are sent to, in list order.
            List<IPModle> IPList = Km_BalanceParm.ListIPAddress.Where(p => p.IsChoose == "1" && p.BalanceType == (BalanceType.Substring(0, BalanceType.IndexOf("*")))).ToList();

            for (int i = 0; i < IPList.Count; i++)
            {
                DataRow[] rows = GetFilterRows(dt, IPList[i]);

                StringBuilder sb = new StringBuilder();
                foreach (DataRow row in rows)
                {
                    // Rows not marked auto_flag "1", or with an empty item_subno, are left out of
                    // the block.
                    if (row["auto_flag"].ToString() != "1" || row["item_subno"].ToString() == "")
                        continue;

                    sb.Append(row["id"].ToString() + ",");

                    // The weighing column is inverted: "1" becomes "0" and every other value
                    // becomes "1".
                    sb.Append((row["weighing"].ToString() == "1" ? "0" : "1") + ",");

                    string sale_price;
                    // The special price is used only when it is non-zero and
                    // Km_BalanceParm.SpecPrice is "1"; otherwise the sale price is sent.
                    if (row["spec_price"] == null || Km_ConverHelper.ToDecimal(row["spec_price"]) == 0M || Km_BalanceParm.SpecPrice != "1")
                    {
                        // Prices go out as whole hundredths: 12.346 rounds to 12.35, times 100
                        // gives 1235.00, and the format prints "1235".
                        sale_price = (Math.Round(Km_ConverHelper.ToDecimal(row["sale_price"]), 2) * 100M).ToString("#######0");
                    }
                    else
                    {
                        sale_price = (Math.Round(Km_ConverHelper.ToDecimal(row["spec_price"]), 2) * 100M).ToString("#######0");
                    }
                    sb.Append(sale_price + ",");

                    // Each record has 16 comma-separated fields; item_subno appears twice, as the
                    // ninth and thirteenth field, and the name comes last with no trailing comma.
                    sb.Append("0,0,1,");
                    sb.Append(row["valid_days"].ToString() + ",");
                    sb.Append("0,");//包装形式编号
                    sb.Append(row["item_subno"].ToString() + ",");

                    sb.Append("0,0,0,");

                    sb.Append(row["item_subno"].ToString() + ",");

                    sb.Append("0,0,");

                    string item_name;
                    // Km_BalanceParm.FullName "1" sends item_name; any other value sends
                    // item_subname.
                    if (Km_BalanceParm.FullName == "1")
                    {
                        item_name = row["item_name"].ToString();
                    }
                    else
                    {
                        item_name = row["item_subname"].ToString();
                    }

                    sb.Append(item_name);

                    // Records are separated by a bare line feed, and the whole block for one scale
                    // goes out in one call.
                    sb.Append("\n");
                }
                //以下调用秤的接口
                if (scSendPluAstra(sb.ToString(), IPList[i].IPAddress, Km_ConverHelper.ToInt64(IPList[i].Port)) < 0)
                {
                    // A negative return marks this scale as failed; the message is passed on and
                    // the next scale is tried.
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
