/*
 * Keeps a list of networked scales in an INI file with numbered SCALEINFOn sections, and pushes
 * item data to them by writing two files under Km_BalanceParm.FileDir and then launching
 * FileTrans_Csharp.exe. GetIpByIniFile seeds the INI with one default section when it is missing
 * and reads it back into IPModle objects. SetIpToIniFile rewrites the INI from the edited list.
 * Balance_Trans first writes Scale_CL3000.ini describing the matching entries of
 * Km_BalanceParm.ListIPAddress. It then writes one comma-separated record per eligible DataTable
 * row into cascl3000item.txt, the file that ini names through Scale_File, and only after that
 * starts the external program.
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
    public class Km_Cascl3000 : VeltaRenlass
    {
        /// <summary>
        /// The part before '*' is what GetIpByIniFile stores in IPModle.BalanceType, and
        /// Balance_Trans selects entries by comparing against that same prefix written out
        /// literally, so the two have to change together.
        /// </summary>
        public static string BalanceType = "1201:凯士(CAS CL3000)*Km_Cascl3000";

        /// <summary>
        /// GetIpByIniFile and SetIpToIniFile both work on the DefaultIpFile set here, so it has to
        /// be set before either of them runs.
        /// </summary>
        public override void IniDefaultStr()
        {
            DefaultIpFile = Km_BalanceParm.FileDir + @"\CASCL3000.ini";
            AllIpFile = "";
            DefaultPlu = "";
            DefaultMemo = @"本款秤支持直接传秤，配置文件 " + DefaultIpFile;
            DefaultNotes = "确保程序目录下存在接口文件CASproxy.dll和FileTrans.dll,CASPRTC.dll,CASTCPIP.dll,CLInterpreter.dll,CLJRInterpreter.dll，然后设置正确的IP地址和端口号即可";
        }

        public override List<IPModle> GetIpByIniFile()
        {
            Km_IniFile minifile = new Km_IniFile(DefaultIpFile);
            List<IPModle> iplist = new List<IPModle>();
            // A missing INI gets one SCALEINFO1 section with id, address and port but no
            // SCALENABLED key, so the seeded scale reads back with IsChoose "0".
            if (!File.Exists(DefaultIpFile))
            {
                minifile.WriteString("SCALEINFO1", "SCALEID", "1");
                minifile.WriteString("SCALEINFO1", "SCALEIP", "1192.168.252.158");
                minifile.WriteString("SCALEINFO1", "SCALEPORT", "2035");
            }
            if (File.Exists(DefaultIpFile))
            {
                // Sections SCALEINFO1 to SCALEINFO200 are probed, and one without SCALEIP is
                // skipped rather than ending the scan, so SCALEINFO1 and SCALEINFO3 both load even
                // with SCALEINFO2 absent; anything past 200 is ignored.
                for (int i = 0; i < 200; i++)
                {
                    string ip = minifile.ReadString("SCALEINFO" + (i + 1).ToString(), "SCALEIP", "");
                    if (ip == "")
                    {
                        continue;
                    }
                    IPModle mode = new IPModle()
                    {
                        IsChoose = minifile.ReadString("SCALEINFO" + (i + 1).ToString(), "SCALENABLED", "0"),
                        IPAddress = ip,
                        Port = minifile.ReadString("SCALEINFO" + (i + 1).ToString(), "SCALEPORT", ""),
                        BalanceName = minifile.ReadString("SCALEINFO" + (i + 1).ToString(), "SCALEID", ""),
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
            // A null or empty list removes the file, so the next GetIpByIniFile call writes the
            // default section again.
            if (ipLIst == null || ipLIst.Count == 0)
            {
                File.Delete(DefaultIpFile);
                return;
            }
            // Deleting before writing keeps SCALEINFOn sections from a longer earlier list from
            // surviving; sections are renumbered from 1 in list order.
            File.Delete(DefaultIpFile);
            Km_IniFile minifile = new Km_IniFile(DefaultIpFile);
            for (int i = 0; i < ipLIst.Count; i++)
            {
                IPModle mode = ipLIst[i];
                minifile.WriteString("SCALEINFO" + (i + 1).ToString(), "SCALEIP", mode.IPAddress);
                minifile.WriteString("SCALEINFO" + (i + 1).ToString(), "SCALEPORT", mode.Port);
                minifile.WriteString("SCALEINFO" + (i + 1).ToString(), "SCALEID", mode.BalanceName);
                minifile.WriteString("SCALEINFO" + (i + 1).ToString(), "SCALENABLED", mode.IsChoose);
                SetIPMemo(mode);
            }
        }

        public override int Balance_Trans(DataTable dt)
        {
            // Both files sit in FileDir next to the executable that is started at the end.
            string file = Km_BalanceParm.FileDir + @"\Scale_CL3000.ini";
            string txt = Km_BalanceParm.FileDir + @"\cascl3000item.txt";
            StringBuilder txtData = new StringBuilder();
            txtData.AppendLine("[cascl3000]");
            // Scale_count counts only selected entries of this type, while the loop below writes a
            // section for every entry of this type, marking unselected ones with Scale_IsTrans=0.
            txtData.AppendLine("Scale_count=" + Km_BalanceParm.ListIPAddress.Where(p => p.IsChoose == "1" && p.BalanceType == "1201:凯士(CAS CL3000)").ToList().Count.ToString());
            for (int i = 0; i < Km_BalanceParm.ListIPAddress.Count; i++)
            {
                if (Km_BalanceParm.ListIPAddress[i].BalanceType != "1201:凯士(CAS CL3000)")
                {
                    continue;
                }
                // Section numbers come from the entry's position in the whole ListIPAddress, not
                // among matching entries, so if the first entry is of another type the first
                // section written is cascl3000_2.
                txtData.AppendLine("[cascl3000_" + (i + 1).ToString() + "]");
                txtData.AppendLine("Scale_Id=" + Km_BalanceParm.ListIPAddress[i].BalanceName);
                txtData.AppendLine("Scale_Ip=" + Km_BalanceParm.ListIPAddress[i].IPAddress);
                txtData.AppendLine("Scale_Port=" + Km_BalanceParm.ListIPAddress[i].Port);
                txtData.AppendLine("Scale_File=cascl3000item.txt");
                txtData.AppendLine("Scale_IsTrue=0");
                if (Km_BalanceParm.ListIPAddress[i].IsChoose == "1")
                {
                    txtData.AppendLine("Scale_IsTrans=1");
                }
                else
                {
                    txtData.AppendLine("Scale_IsTrans=0");
                }
            }
            // This ini is written before the FreshNo check, so it is refreshed even when the
            // method then returns -1.
            VeltaRenlass.Writefile(file, txtData.ToString(), null);

            // FreshNo feeds a field of every record; without it the method reports the error and
            // returns -1 before writing items or starting the transfer.
            if (Km_BalanceParm.FreshNo == "")
            {
                Messages = "没有在传秤工具上[电子称条码标识]，请先设置!";
                ErrCollention(Messages);
                return -1;
            }
            // An empty Part becomes "00" and is then left-padded to 4 digits, so every record
            // starts with 0000 in that case.
            string ip = Km_BalanceParm.Part == "" ? "00" : Km_BalanceParm.Part;
            StringBuilder textFile = new StringBuilder();
            // The header count uses DataTable.Select with auto_flag = '1' and a non-empty item_no,
            // while the loop below requires auto_flag "1" and a non-empty id.
            textFile.AppendLine(dt.Select("auto_flag = '1' and item_no <> '' ").Length.ToString());//数量
            foreach (DataRow row in dt.Rows)
            {
                if (row["auto_flag"].ToString() != "1") continue;
                if (row["id"].ToString() == "") continue;

                string flag = row["weighing"].ToString();//称重标志
                // A weighing value of 1 gives "01" and anything else, including empty, gives "02";
                // the next line then turns "01" into "00" and "02" into "01", so weighed items end
                // up "00" and all others "01".
                if (flag == "" || Km_ConverHelper.ToInt64(flag) != 1)
                {
                    flag = "02";
                }
                else
                {
                    flag = "01";
                }
                flag = flag == "01" ? "00" : "01";
                // Only a unit equal to 100G, in any letter case, gives "01"; every other unit
                // gives "02".
                string unit = row["unit"].ToString().ToUpper() == "100G" ? "01" : "02";//单位

                // Price in cents padded to 10 digits, e.g. 12.5 becomes 1250 and then
                // "0000001250"; the cent value is rounded to a whole number before padding.
                string price = Math.Round(Km_ConverHelper.ToDouble(row["sale_price"]) * 100, MidpointRounding.AwayFromZero).ToString("0").PadLeft(10, '0');
                // PadLeft only widens, so a value longer than its field width passes through
                // unchanged, here and in the padded fields below.
                string classNo = row["item_clsno"].ToString().PadLeft(4, '0');
                // Same cents conversion as the sale price, e.g. 3.456 becomes 345.6, rounds to 346
                // and is written as "0000000346".
                string price2 = Math.Round(Km_ConverHelper.ToDouble(row["spec_price"]) * 100, MidpointRounding.AwayFromZero).ToString("0").PadLeft(10, '0');
                string plu_name = row["item_name"].ToString();
                string item_subname = row["item_subname"].ToString();
                string validDays = row["valid_days"].ToString().PadLeft(6, '0');
                string plu = row["item_no"].ToString();
                string txt_plu = row["item_subno"].ToString().PadLeft(13, '0');
                string deptNo = row["id"].ToString().PadLeft(6, '0');
                // Each record is a single line of comma-separated fields in fixed order that mixes
                // row values with constant fields; the weighing flag is written twice, as the
                // third field and again after the 000001 field.
                textFile.Append(ip.PadLeft(4, '0') + ",");
                textFile.Append(deptNo + ",");
                textFile.Append(flag + ",");
                textFile.Append(unit + ",");
                textFile.Append(price + ",");
                textFile.Append(classNo + ",");
                textFile.Append(txt_plu + ",");
                textFile.Append("0000,");
                textFile.Append("0000000000,");
                textFile.Append("000001,");
                textFile.Append(flag + ",");
                textFile.Append(validDays + ",");
                textFile.Append("000000,");
                textFile.Append("000000,");
                textFile.Append("000000,");
                textFile.Append("000000,");
                textFile.Append("000000,");
                textFile.Append("000002,");
                textFile.Append("000002,");
                textFile.Append("000001,");
                textFile.Append("01,");
                textFile.Append("000000,");
                textFile.Append("000000,");
                textFile.Append("0000,");
                textFile.Append("0000,");
                textFile.Append("0000,");
                textFile.Append("0001,");
                textFile.Append("0000,");
                textFile.Append("0000,");
                textFile.Append(price2 + ",");
                textFile.Append("0000000000,");
                textFile.Append("0000,");
                textFile.Append("000000,");
                textFile.Append("0000,");
                textFile.Append("0000,");
                textFile.Append("0000,");
                textFile.Append("0000,");
                textFile.Append("0000,");
                textFile.Append("000000,");
                textFile.Append("000000,");
                textFile.Append("000000,");
                textFile.Append("000000,");
                // FreshNo is padded to two digits and prefixed with 00, e.g. "2" becomes "0002".
                textFile.Append("00" + Km_BalanceParm.FreshNo.PadLeft(2, '0') + ",");
                textFile.Append("00,");
                // Commas inside names are swapped for full-width commas so they cannot split the
                // comma-separated record.
                textFile.Append(plu_name.Replace(",", "，") + ",");
                textFile.Append(item_subname.Replace(",", "，") + ",");
                textFile.Append(plu + ",");
                textFile.AppendLine("Directingredinet");
            }
            VeltaRenlass.Writefile(txt, textFile.ToString(), null);
            // The program is started only after both files are written, and the method's result of
            // 1 does not depend on this launch.
            VeltaRenlass.RunExeByProcess(Km_BalanceParm.FileDir + @"\FileTrans_Csharp.exe", "", "", false, true);
            return 1;
        }
    }
}
