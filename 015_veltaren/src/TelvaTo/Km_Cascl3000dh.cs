/*
 * Keeps scale addresses in a tab-separated text file inside a CASCl3000 folder. Items are pushed
 * by writing fixed-width records to Km_BalanceParm.PLUFileName and then starting PluDownload.exe
 * from that folder. GetIpByIniFile creates the folder, seeds the file with a header and three
 * sample addresses when it is missing, and rebuilds IPModle objects from the leading digits and
 * dots of each line. SetIpToIniFile writes the list back in the same layout. Balance_Trans calls
 * Balance_Exp without a scale before launching the program.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Web.Http;
using System.Web;
using System.Windows.Forms;

namespace veltaren.TelvaTo
{
    public class Km_Cascl3000dh : VeltaRenlass
    {
        /// <summary>
        /// The part before '*' becomes IPModle.BalanceType for every address loaded by
        /// GetIpByIniFile.
        /// </summary>
        public static string BalanceType = "1202:凯士(CAS CL3000)(DH)*Km_Cascl3000dh";

        public override void IniDefaultStr()
        {
            DefaultIpFile = Km_BalanceParm.FileDir + @"\CASCl3000\ip.ini";
            AllIpFile = "";
            DefaultPlu = "";
            DefaultMemo = @"本款秤支持直接传秤，配置文件 " + DefaultIpFile;
            DefaultNotes = "确保程序目录下存在接口文件" + DefaultIpFile + "，然后设置正确的IP地址和端口号即可。格式为IP TAB 3";
        }

        public override List<IPModle> GetIpByIniFile()
        {
            List<IPModle> iplist = new List<IPModle>();
            string caslfile = Km_BalanceParm.FileDir + @"\CASCl3000";
            try
            {
                // Directory.CreateDirectory does nothing when the folder already exists; if it
                // throws, the error is reported and an empty list is returned.
                DirectoryInfo dir = Directory.CreateDirectory(caslfile);
                if (!dir.Exists)
                {
                    dir.Create();
                }
            }
            catch
            {
                Messages = "程序创建文件夹[!" + caslfile + "]失败!\r\n请手动创建！";
                ErrCollention(Messages);
                return iplist;
            }
            if (!File.Exists(DefaultIpFile))
            {
                // The seed has a header line and three address lines, each followed by a tab and
                // 3, which is the same layout SetIpToIniFile writes.
                StreamWriter writer = new StreamWriter(new FileStream(DefaultIpFile, FileMode.Create, FileAccess.ReadWrite));
                string content = "IP地址\t\t秤型\r\n192.168.0.151\t3\r\n192.168.0.152\t3\r\n192.168.0.153\t3";
                writer.Write(content);
                writer.Flush();
                writer.Close();
            }
            if (File.Exists(DefaultIpFile))
            {
                string[] lines = File.ReadAllLines(DefaultIpFile, Encoding.ASCII);
                foreach (var item in lines)
                {
                    // Blank lines and the header are skipped; any other line gives no address
                    // unless it starts with a digit or dot.
                    if (item == "") continue;
                    if (item == "IP地址\t\t秤型") continue;
                    StringBuilder ipText = new StringBuilder();
                    for (int i = 0; i < item.Length; i++)
                    {
                        if (!"0123456789.".Contains(item.Substring(i, 1)))
                        {
                            break;
                        }
                        else
                        {
                            ipText.Append(item.Substring(i, 1));
                        }
                    }
                    if (ipText.ToString() == "") continue;
                    // Every loaded address is marked selected because the file stores no enabled
                    // flag; port and name stay unset.
                    IPModle mode = new IPModle()
                    {
                        IsChoose = "1",
                        IPAddress = ipText.ToString(),
                        BalanceType = BalanceType.Substring(0, BalanceType.IndexOf("*")),
                    };
                    GetIPMemo(mode);
                    iplist.Add(mode);
                }
            }
            return iplist;
        }

        public override void SetIpToIniFile(List<IPModle> ipLIst)
        {
            if (ipLIst == null || ipLIst.Count == 0)
            {
                File.Delete(DefaultIpFile);
                return;
            }
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < ipLIst.Count; i++)
            {
                IPModle mode = ipLIst[i];
                // Each address is written with the fixed type 3, whatever else the IPModle holds.
                sb.Append(mode.IPAddress + "\t3\r\n");
                SetIPMemo(mode);
            }
            // FileMode.Create truncates earlier content, so the file ends up holding the header
            // plus the current list.
            StreamWriter writer = new StreamWriter(new FileStream(DefaultIpFile, FileMode.Create, FileAccess.ReadWrite));
            string content = "IP地址\t\t秤型\r\n" + sb.ToString();
            writer.Write(content);
            writer.Flush();
            writer.Close();
        }

        public override int Balance_Trans(DataTable dt)
        {
            string caslfile = Km_BalanceParm.FileDir + @"\CASCl3000";
            try
            {
                // CreateDirectory makes the folder when needed, and the empty catch lets the
                // method go on to Balance_Exp even if creating it throws.
                DirectoryInfo dir = Directory.CreateDirectory(caslfile);
                if (!dir.Exists)
                {
                    Messages = "请先将接口文件拷贝到安装目录的CASCl3000下！";
                    ErrCollention(Messages);
                    return -1;
                }
            }
            catch
            {
            }
            Balance_Exp(dt);
            VeltaRenlass.RunExeByProcess(Km_BalanceParm.FileDir + @"\CASCl3000\PluDownload.exe", "", "", false, true);
            return 1;
        }

        public override bool Balance_Exp(DataTable dt, IPModle mode = null)
        {
            // Rows come from GetFilterRows with the given mode, which is null when Balance_Exp is
            // called from Balance_Trans.
            DataRow[] dr = GetFilterRows(dt, mode);
            StringBuilder sb = new StringBuilder();
            foreach (DataRow r in dr)
            {
                #region

                // PadLeft followed by Substring(0, n) keeps the leftmost n characters, so a longer
                // value is cut from the right, e.g. id 12345678 becomes 123456 and id 42 becomes
                // 000042.
                sb.Append("1P" + r["id"].ToString().PadLeft(6, '0').Substring(0, 6) + "A");
                sb.Append(r["item_subno"].ToString().PadLeft(7, '0').Substring(0, 7)); ;
                string saleprice;
                // The special price is used only when the SpecPrice setting is "1" and spec_price
                // is non-zero. Rounding to cents uses the default to-even rule, e.g. 12.345
                // becomes 12.34, then 1234.00, written "001234". Prices of 10000 or more give more
                // than six digits.
                if (r["spec_price"] == null || Km_ConverHelper.ToDecimal(r["spec_price"]) == 0
                    || Km_BalanceParm.SpecPrice != "1")
                {
                    saleprice = (Math.Round(Km_ConverHelper.ToDecimal(r["sale_price"]), 2) * 100).ToString("000000");
                }
                else
                {
                    saleprice = (Math.Round(Km_ConverHelper.ToDecimal(r["spec_price"]), 2) * 100).ToString("000000");
                }
                sb.Append(saleprice);
                // A weighing value of "1" writes 0, and anything else writes 1.
                sb.Append(r["weighing"].ToString() == "1" ? "0" : "1");
                sb.Append("000000");
                sb.Append(r["valid_days"].ToString().PadLeft(3, '0').Substring(0, 3));
                // FreshNo is padded to two characters, only its first two are kept, and 00
                // follows.
                sb.Append(Km_BalanceParm.FreshNo.PadLeft(2, '0').Substring(0, 2) + "00");
                string none = "";
                sb.Append(none.PadLeft(13, '0'));
                sb.Append(none.PadLeft(5, '0'));
                sb.Append(none.PadLeft(2, '0'));
                sb.Append("00");
                sb.Append("000000000000000000000000");
                string itemname;
                // FullName "1" selects item_name; any other value selects item_subname. Either one
                // is cut to 20 characters and written after ## markers.
                if (Km_BalanceParm.FullName == "1")
                {
                    itemname = r["item_name"].ToString();
                }
                else
                {
                    itemname = r["item_subname"].ToString();
                }
                if (itemname.Length > 20)
                {
                    itemname = itemname.Substring(0, 20);
                }
                sb.Append("##" + itemname);
                sb.Append("##");
                sb.AppendLine("##");

                #endregion
            }
            // The record file is overwritten on each call, and true is returned whatever rows were
            // written.
            VeltaRenlass.Writefile(Km_BalanceParm.PLUFileName, sb.ToString(), null);
            return true;
        }
    }
}
