/*
 * Keeps scale addresses one per line in dahua.ini. Items are pushed by writing fixed-width records
 * to Km_BalanceParm.PLUFileName, copying them to dhbzprice.txt and starting dhbzdnprice.exe.
 * GetIpByIniFile also seeds dhtime.ini with three values when it is missing. Balance_Trans checks
 * whether any selected scale of this type has a ClassNo or SupNo. If one does, it handles every
 * selected scale of this type in turn: it overwrites dahua.ini with that single address, exports
 * rows for that scale and runs the program, then restores the earlier dahua.ini bytes. Otherwise
 * one unfiltered export and one run are done.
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
    public class Km_Dh0403 : VeltaRenlass
    {
        /// <summary>
        /// The part before '*' is stored in IPModle.BalanceType and is compared literally in
        /// Balance_Trans, so the two have to stay identical.
        /// </summary>
        public static string BalanceType = "0403:大华联网称*Km_Dh0403";

        public override void IniDefaultStr()
        {
            DefaultIpFile = Km_BalanceParm.FileDir + @"\dahua.ini";
            AllIpFile = "";
            DefaultPlu = "";
            DefaultMemo = @"本款秤支持直接传秤，配置文件 " + DefaultIpFile;
            DefaultNotes = "确保程序目录下存在dhbzdnprice.exe，设置正确的IP地址即可。";
        }

        public override List<IPModle> GetIpByIniFile()
        {
            string time_file = Km_BalanceParm.FileDir + @"\dhtime.ini";

            List<IPModle> iplist = new List<IPModle>();
            if (!File.Exists(DefaultIpFile))
            {
                // A missing address file is seeded with one sample address and no line break.
                StreamWriter writer = new StreamWriter(new FileStream(DefaultIpFile, FileMode.Create, FileAccess.ReadWrite));
                string content = "192.168.0.150".ToString();
                writer.Write(content);
                writer.Flush();
                writer.Close();
            }
            // dhtime.ini is only created here when absent; this method never reads it.
            if (!File.Exists(time_file))
            {
                StreamWriter writer = new StreamWriter(new FileStream(time_file, FileMode.Create, FileAccess.ReadWrite));
                string content = "1000\r\n1200\r\n800".ToString();
                writer.Write(content);
                writer.Flush();
                writer.Close();
            }
            if (File.Exists(DefaultIpFile))
            {
                string[] lines = File.ReadAllLines(DefaultIpFile, Encoding.ASCII);
                foreach (var item in lines)
                {
                    // TrimEnd with an empty array trims trailing white space, so blank or
                    // space-only lines are skipped while leading spaces stay in the address.
                    string line = item.TrimEnd(new char[0]);
                    if (line == "")
                    {
                        continue;
                    }
                    // Each line becomes a selected scale, because the file has no enabled flag;
                    // port and name stay unset.
                    IPModle mode = new IPModle()
                    {
                        IsChoose = "1",
                        IPAddress = line,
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
            StringBuilder ips = new StringBuilder();
            for (int i = 0; i < ipLIst.Count; i++)
            {
                IPModle mode = ipLIst[i];
                // Addresses are joined with CRLF and no trailing break, the same layout as the
                // seeded file.
                if (i == 0)
                {
                    ips.Append(mode.IPAddress);
                }
                else
                {
                    ips.Append("\r\n" + mode.IPAddress);
                }
                SetIPMemo(mode);
            }
            StreamWriter writer = new StreamWriter(new FileStream(DefaultIpFile, FileMode.Create, FileAccess.ReadWrite));
            writer.Write(ips.ToString());
            writer.Flush();
            writer.Close();

        }

        public override int Balance_Trans(DataTable dt)
        {
            // needSplit becomes true as soon as a selected entry of this type has a non-blank
            // ClassNo or SupNo; unselected entries and entries of other types never set it.
            bool needSplit = false;
            //判断是否设置了大类
            for (int i = 0; i < Km_BalanceParm.ListIPAddress.Count; i++)
            {
                if (Km_BalanceParm.ListIPAddress[i].IsChoose != "1")
                {
                    continue;
                }
                if (Km_BalanceParm.ListIPAddress[i].BalanceType != "0403:大华联网称")
                {
                    continue;
                }
                if (!string.IsNullOrWhiteSpace(Km_BalanceParm.ListIPAddress[i].ClassNo))
                {
                    needSplit = true;
                    break;
                }
                if (!string.IsNullOrWhiteSpace(Km_BalanceParm.ListIPAddress[i].SupNo))
                {
                    needSplit = true;
                    break;
                }
            }
            if (needSplit)
            {
                //需要分开
                StringBuilder ipList = new StringBuilder();
                string ipFilePath = Km_BalanceParm.FileDir + @"\dahua.ini";
                // The current dahua.ini is kept as raw bytes so it can be restored exactly after
                // the per-scale runs; null means the file did not exist, and it is deleted
                // afterwards.
                byte[] originalIps = File.Exists(ipFilePath) ? File.ReadAllBytes(ipFilePath) : null;
                for (int i = 0; i < Km_BalanceParm.ListIPAddress.Count; i++)
                {
                    if (Km_BalanceParm.ListIPAddress[i].IsChoose != "1")
                    {
                        continue;
                    }
                    if (Km_BalanceParm.ListIPAddress[i].BalanceType != "0403:大华联网称")
                    {
                        continue;
                    }
                    string ip = Km_BalanceParm.ListIPAddress[i].IPAddress;
                    // dahua.ini is overwritten with only this scale's address and a line break, so
                    // this export and run cover this one scale.
                    StreamWriter writer = new StreamWriter(Km_BalanceParm.FileDir + @"\dahua.ini", append: false, encoding: Encoding.GetEncoding("utf-8"));
                    writer.WriteLine(ip);
                    writer.Flush();
                    writer.Close();
                    Balance_Exp(dt, Km_BalanceParm.ListIPAddress[i]);
                    // Each run is followed by a 2-second pause before the next scale's address is
                    // written.
                    VeltaRenlass.RunExeByProcess(Km_BalanceParm.FileDir + @"\dhbzdnprice.exe", "", "min", false, true);
                    System.Threading.Thread.Sleep(2000);
                    ipList.AppendLine(ip);
                }
                //还原原来的ip
                if (originalIps != null)
                {
                    File.WriteAllBytes(ipFilePath, originalIps);
                }
                else
                {
                    File.Delete(ipFilePath);
                }

            }
            else
            {
                Balance_Exp(dt);
                VeltaRenlass.RunExeByProcess(Km_BalanceParm.FileDir + @"\dhbzdnprice.exe", "", "min", false, true);
            }
            return 1;
        }

        public override bool Balance_Exp(DataTable dt, IPModle mode = null)
        {
            // Settings come from Km_BalanceParm.IniFileName, where bs_dhversion chooses between
            // two record layouts.
            Km_IniFile minifile = new Km_IniFile(Km_BalanceParm.IniFileName);
            DataRow[] dr = GetFilterRows(dt, mode);
            StringBuilder sult = new StringBuilder();
            string dhVersion = minifile.ReadString("app_env", "bs_dhversion", "");
            foreach (var r in dr)
            {
                // Each field keeps its rightmost characters after left padding, so values are cut
                // from the left, e.g. id 12345 gives 2345 and id 7 gives 0007.
                string id = r["id"].ToString().PadLeft(4, '0');
                sult.Append(id.Substring(id.Length - 4, 4));

                string itemsubno = r["item_subno"].ToString().PadLeft(6, '0');
                sult.Append(itemsubno.Substring(itemsubno.Length - 6, 6));

                string saleprice;
                // The special price is used only when SpecPrice is "1" and spec_price is non-zero.
                // For example, 12.5 becomes 1250.0, formats as "1250" and pads to "01250", while
                // 1234.56 becomes 123456 and keeps only 23456.
                if (r["spec_price"] == null || Km_ConverHelper.ToDecimal(r["spec_price"]) == 0
                    || Km_BalanceParm.SpecPrice != "1")
                {
                    saleprice = (Math.Round(Km_ConverHelper.ToDecimal(r["sale_price"]), 2) * 100).ToString("######0").PadLeft(5, '0');
                }
                else
                {
                    saleprice = (Math.Round(Km_ConverHelper.ToDecimal(r["spec_price"]), 2) * 100).ToString("######0").PadLeft(5, '0');
                }
                sult.Append(saleprice.Substring(saleprice.Length - 5, 5));
                // A weighing value of "1" writes 0, and anything else writes 1.
                sult.Append(r["weighing"].ToString() == "1" ? "0" : "1");

                string validdays = r["valid_days"].ToString().PadLeft(3, '0');
                sult.Append(validdays.Substring(validdays.Length - 3, 3));

                string itemname = r["item_subname"].ToString();
                // The short name is cut to 18 characters before it is placed in the record.
                if (itemname.Length > 18)
                {
                    itemname = itemname.Substring(0, 18);
                }
                // Version 20060109 writes a 4-digit tare and the bare name. Any other value,
                // including empty, writes a 2-digit partno, a 5-digit tare and the name between A
                // and B. Tare is scaled by 1000, e.g. 0.25 becomes 250, written 0250 or 00250.
                if (dhVersion == "20060109")
                {
                    string tareheavy = (Math.Round(Km_ConverHelper.ToDecimal(r["tare"]), 2) * 1000).ToString("######0").PadLeft(4, '0');//去皮
                    sult.Append(tareheavy.Substring(tareheavy.Length - 4, 4));
                    sult.Append("0");
                    sult.Append(itemname);
                }
                else
                {
                    string partno = r["partno"].ToString().PadLeft(2, '0');
                    sult.Append(partno.Substring(partno.Length - 2, 2));
                    string tareheavy = (Math.Round(Km_ConverHelper.ToDecimal(r["tare"]), 2) * 1000).ToString("######0").PadLeft(5, '0');//去皮
                    sult.Append(tareheavy.Substring(tareheavy.Length - 5, 5));
                    sult.Append("0");
                    sult.Append("A" + itemname);
                    sult.Append("B");
                }
                // Every record ends with CRLF, including the last one.
                sult.Append("\r\n");
            }
            VeltaRenlass.Writefile(Km_BalanceParm.PLUFileName, sult.ToString(), null);
            // The same records are also copied to dhbzprice.txt in FileDir, overwriting any
            // earlier copy.
            File.Copy(Km_BalanceParm.PLUFileName, Km_BalanceParm.FileDir + @"\dhbzprice.txt", true);
            return true;
        }
    }
}
