/*
 * Builds a product price file for networked scales of model type 0601 and sends it to each
 * selected scale through the native dnallprice call. GetIpByIniFile and SetIpToIniFile keep the
 * scale list in a per-model INI file and store each IP's selected flag in the shared parameter INI
 * under the model key. Balance_Trans first checks the per-model file, then handles each selected
 * scale in turn. For each one it runs Balance_Exp to rewrite the shared PLU file and then calls
 * dnallprice. Each export must finish before its send, because every scale uses the same PLU file
 * path.
 */
using ICSharpCode.SharpZipLib.BZip2;
using veltaren.Common;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Text;
using System.Web;
using System.Windows;
using System.Windows.Forms;


namespace veltaren.TelvaTo
{
    /// <summary>
    /// 太行秤 (挂0601端口)
    /// </summary>
    public class Km_Th : VeltaRenlass
    {
        /// <summary>
        /// The text before "*" ("0601:太行") is the key used to match IPModle.BalanceType and to name
        /// the INI section that holds the selected flags. The first four characters, "0601", pick
        /// the per-model address file address_all0601.ini.
        /// </summary>
        public static string BalanceType = "0601:太行*Km_Th";

        /// <summary>
        /// dnallprice takes the main window handle, one scale's IP and the PLU file path.
        /// Balance_Trans reports any negative return as an error code and any other value as
        /// success.
        /// </summary>
        [DllImport("Pethnet.dll", EntryPoint = "dnallprice", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        //返回值,C# 为整型, VB为integer
        //C#的IntPtr类型
        //字符串型的参数,C#为String类型
        //结构体中的字符串 请用char型数组代替
        //OUT 参数 ,C# 中 用ref替代  VB中用ByRef替代
        //返回指针的函数可以定义为返回类型为结构体而不是结构体的指针
        //调用时用 out Out_MemberType 取值

        // int dnallprice(int hWndParent, const char *szRemoteAddress, const char *szPluFileName );
        public static extern int dnallprice(IntPtr hWnd, String addr, String filename);

        #region OVERRIDE

         /// <summary>
         /// With a null class name, FindWindow matches any top-level window that has the given
         /// title. It returns IntPtr.Zero when no such window exists, and Balance_Trans passes that
         /// value on unchanged.
         /// </summary>
         [DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        private static extern IntPtr FindWindow(String strClass, String strWindow);
        /// <summary>
        /// AllIpFile is a relative path, so it resolves against the process working directory,
        /// while the other paths sit under Km_BalanceParm.FileDir.
        /// </summary>
        public override void IniDefaultStr()
        {
            DefaultIpFile = Km_BalanceParm.FileDir + "\\address_all0601.ini";
            AllIpFile = "address_all.ini";
            DefaultPlu = Km_BalanceParm.FileDir + "\\plu.txt";
            DefaultMemo = "本款秤支持直接传秤，配置文件" + DefaultIpFile;
            DefaultNotes = "确保程序目录下存在接口文件FBX.dll和Pethnet.dll，需要设置正确的IP地址和端口号即可。";
        }

        /// <summary>
        /// 获取秤IP：   //address_all.ini  格式
        /// [CONFIG]
        /// THREADNUM=3
        /// type=FBX
        ///
        /// [1]
        /// IP=172.30.0.100
        ///
        /// [2]
        /// IP=172.30.2.26
        ///
        /// [3]
        /// IP=172.30.3.101
        /// </summary>
        /// <returns></returns>
        public override List<IPModle> GetIpByIniFile()
        {
            Km_IniFile KmIniFile = new Km_IniFile();
            List<IPModle> ipmodle = new List<IPModle>();
            // The shared address file is copied only when the per-model file is missing. Because
            // File.Copy is called without overwrite, an existing per-model file is never replaced
            // here.
            if (!File.Exists(DefaultIpFile) && System.IO.File.Exists(AllIpFile))
            {
                File.Copy(AllIpFile, DefaultIpFile);
            }
            // If neither file exists, a three-scale template is written so the loop below always
            // has something to read.
            if (!File.Exists(DefaultIpFile))
            {
                StreamWriter streamWriter = new StreamWriter(new FileStream(DefaultIpFile,
                        System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite));
                string strW = "[CONFIG]\r\nTHREADNUM=3\r\ntype=FBX\r\n\r\n[1]\r\nIP=172.30.0.100\r\n\r\n" +
                    "[2]\r\nIP=172.30.2.26\r\n\r\n[3]\r\nIP=172.30.3.101\r\n";
                streamWriter.Write(strW);
                streamWriter.Flush();
                streamWriter.Close();
            }

            // A read that returns the default "C" means the type key is absent or literally "C".
            // In that case it is set to "FBX".
            if (KmIniFile.ReadStringByFile(DefaultIpFile, "CONFIG", "type", "C") == "C")
            {
                KmIniFile.WriteStringByFile(DefaultIpFile, "CONFIG", "type", "FBX");
            }
            if (File.Exists(DefaultIpFile))
            {
                // Sections are read in order from [1] to [50], and reading stops at the first
                // section with no IP. For example, sections [1], [2] and [4] yield only two
                // scales.
                for (int i = 1; i <= 50; i++)
                {
                    string strIP = KmIniFile.ReadStringByFile(DefaultIpFile, i.ToString(), "IP");
                    if (strIP == "")
                    {
                        break;
                    }
                    IPModle model = new IPModle();
                    model.IPAddress = strIP;
                    // This literal must equal the part of BalanceType before "*". Otherwise
                    // Balance_Trans never selects the scale.
                    model.BalanceType = "0601:太行";
                    model.BalanceName = i.ToString();
                    // PORT is read if present, but SetIpToIniFile writes no PORT key, so after a
                    // save it comes back empty.
                    model.Port = KmIniFile.ReadStringByFile(DefaultIpFile, i.ToString(), "PORT");
                    // The selected flag comes from the shared parameter INI, keyed by IP plus
                    // "Flag". The default "1" means an IP seen for the first time counts as
                    // selected.
                    model.IsChoose = KmIniFile.ReadStringByFile(Km_BalanceParm.IniFileName,
                        BalanceType.Substring(0, BalanceType.IndexOf("*")), strIP + "Flag", "1");
                    GetIPMemo(model);
                    ipmodle.Add(model);
                }
            }

            return ipmodle;
        }
        /// <summary>
        /// 保存秤IP：   //address_all.ini  格式
        /// [CONFIG]
        /// THREADNUM=3
        /// type=FBX
        ///
        /// [1]
        /// IP=172.30.0.100
        ///
        /// [2]
        /// IP=172.30.2.26
        ///
        /// [3]
        /// IP=172.30.3.101
        /// </summary>
        /// <param name="ipLIst"></param>
        public override void SetIpToIniFile(List<IPModle> ipLIst)
        {
            // A null or empty list returns before any write, so saving an empty list cannot clear
            // the address file or the flags.
            if (ipLIst == null)
            {
                return;
            }
            if (ipLIst.Count == 0)
            {
                return;
            }
            Km_IniFile KmIniFile = new Km_IniFile();
            // THREADNUM is set to the list size, for example 3 for three scales. Balance_Trans
            // refuses to send when this value is 0 or empty.
            string strT = "[CONFIG]\r\nTHREADNUM=" + ipLIst.Count.ToString() + "\r\ntype=FBX\r\n";
            string strIP = "";
            for (int i = 0; i < ipLIst.Count; i++)
            {
                var model = ipLIst[i];
                SetIPMemo(model);
                // Flags are keyed by IP address, so duplicate IPs share one key and the last one
                // written wins.
                KmIniFile.WriteStringByFile(Km_BalanceParm.IniFileName, BalanceType.Substring(0, BalanceType.IndexOf("*")),
                    model.IPAddress + "Flag", model.IsChoose);
                // Sections are renumbered from 1 in list order, and only the IP line is written
                // for each scale.
                strIP += "\r\n[" + (i + 1).ToString() + "]\r\nIP=" + model.IPAddress + "\r\n";
            }
            //重建秤IP文件
            StreamWriter streamWriter = new StreamWriter(new FileStream(DefaultIpFile,
                    System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite));
            // The stream was opened with FileMode.Create, so the old file is truncated and fully
            // replaced by this text.
            streamWriter.Write(strT + strIP);
            streamWriter.Flush();
            streamWriter.Close();
        }
        /// <summary>
        /// 本方法用于平台直连称
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        public override int Balance_Trans(System.Data.DataTable dt)
        {
            string IpFile = Km_BalanceParm.FileDir + "\\address_all" + BalanceType.Substring(0, 4) + ".ini";
            File.Copy(IpFile, Km_BalanceParm.FileDir + "\\address_all.ini", true);
            Km_IniFile KmIniFile1 = new Km_IniFile(IpFile);
            // THREADNUM is only checked against "0" and empty. Its value does not limit how many
            // scales are sent to.
            string strTNum = KmIniFile1.ReadString("CONFIG", "THREADNUM", "0");
            if (strTNum == "0" || strTNum == "")
            {
                this.Messages = "[0601:太行]执行出错,请先在配置文件\r\n" + Km_BalanceParm.FileDir + "\\address_all" +
                    BalanceType.Substring(0, 4) + ".ini\r\n中的\r\n[CONFIG]\r\nnTHREADNUM=\r\n项设置正确的秤数量！";
                ErrCollention(Messages);
                return -1;
            }

            string Title = CommonHelper.MainTitle;

            IntPtr Win_Flag = FindWindow(null, Title);
            // Only scales flagged "1" whose type key matches this model are sent to, in the order
            // of Km_BalanceParm.ListIPAddress.
            List<IPModle> ipList = Km_BalanceParm.ListIPAddress.Where(p => p.IsChoose == "1" &&
            p.BalanceType == BalanceType.Substring(0, BalanceType.IndexOf("*"))).ToList();
            for (int i = 0; i < ipList.Count; i++)
            {
                // Each scale gets its own freshly exported PLU file, filtered for that scale, just
                // before the send that reads it.
                Balance_Exp(dt, ipList[i]);

                long res = dnallprice(Win_Flag, ipList[i].IPAddress, Km_BalanceParm.PLUFileName);
                if (res < 0)
                {
                    Messages = "传输错误:传秤(IP地址:" + ipList[i].IPAddress + ")时出现了错误，错误代码为" + res;
                    ErrCollention(Messages);
                }
                else
                {
                    Messages = "太行秤IP:" + ipList[i].IPAddress + "传称成功";
                    ErrCollention(Messages);
                }
            }

            // The method returns 1 whenever the configuration check passed, even if every send
            // reported an error.
            return 1;
        }
        /// <summary>
        /// plu.txt文件的标准格式：
        /// id,flow_no,item_no,item_name,sale_price,min_price_chg,validday,weigh_mode,lfcode,nutrition_code,vender_tel,material,help_code,fixed_barcode,memo,
        /// 1,10001,69596435643597,千页豆腐片（清香）,3.00,1,16,0,m0002,1,,,,1,????????
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        public override bool Balance_Exp(System.Data.DataTable dt, IPModle mode = null)
        {
            // Only rows chosen for this scale are exported. The PLU file is rebuilt from scratch
            // on every call.
            System.Data.DataRow[] drsoucre = GetFilterRows(dt, mode);
            System.Text.StringBuilder strContent = new System.Text.StringBuilder();

            foreach (DataRow dr in drsoucre)
            {
                // Rows without auto_flag "1" or without an item_subno are left out of the file.
                if (dr["auto_flag"].ToString() != "1")
                {
                    continue;
                }

                if (dr["item_subno"].ToString() == "")
                {
                    continue;
                }
                // Each line is comma-separated. It starts with id, then FreshNo followed by
                // item_subno.
                strContent.Append(dr["id"].ToString() + ",");
                strContent.Append(Km_BalanceParm.FreshNo + dr["item_subno"].ToString() + ",");
                string strItemName = "";
                if (Km_BalanceParm.FullName == "1")
                {
                    strItemName = dr["item_name"].ToString();
                }
                else
                {
                    strItemName = dr["item_subname"].ToString();
                }
                strContent.Append(strItemName + ",");
                string strSPrice = "";
                // The special price is used only when it is non-zero and SpecPrice is "1". Either
                // price is rounded to two decimals, so 3 becomes "3.00" and 2.456 becomes "2.46".
                if (dr["spec_price"] == null || Km_ConverHelper.ToDecimal(dr["spec_price"]) == 0 || Km_BalanceParm.SpecPrice != "1")
                {
                    strSPrice = Math.Round(Km_ConverHelper.ToDecimal(dr["sale_price"]),
                        2).ToString("#######0.00");
                }
                else
                {
                    strSPrice = Math.Round(Km_ConverHelper.ToDecimal(dr["spec_price"]),
                       2).ToString("#######0.00");
                }
                strContent.Append(strSPrice + ",");//单位元   售价
                strContent.Append("0,");//不浮动
                // Shelf life is encoded in one of two ways. Above 99 days it is whole months plus
                // "01", so 120 days becomes "401". Otherwise it is two-digit days plus "00", so 7
                // becomes "0700".
                if (Km_ConverHelper.ToInt64(dr["valid_days"]) > 99)
                {
                    strContent.Append((Km_ConverHelper.ToInt64(dr["valid_days"]) / 30).ToString() + "01,");
                }
                else
                {
                    strContent.Append(Km_ConverHelper.ToInt64(dr["valid_days"]).ToString("#00") + "00,");
                }
                // A weighing value of "1" is written as "0"; any other value is written as "1".
                strContent.Append((dr["weighing"].ToString() == "1" ? "0" : "1") + ",");
                strContent.Append("0,");
                strContent.Append("0,");
                strContent.Append("0,");
                strContent.Append("0,");
                strContent.Append("0,");
                strContent.Append("0,");
                strContent.Append("0,");
                strContent.Append("0,");
                // A fixed closing field ends each record, and lines are separated by "\n" only.
                strContent.Append("????????");
                strContent.Append("\n");
            }
            // The shared PLU file is overwritten on every call, and the method always returns
            // true.
            VeltaRenlass.Writefile(Km_BalanceParm.PLUFileName, strContent.ToString());
            return true;
        }

        #endregion
    }
}
