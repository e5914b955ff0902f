/*
 * Produces the PLU text file for model type 0602 scales and downloads it to each selected,
 * reachable scale with the native DownAddPLU call. Scale addresses live in the per-model INI
 * address_all0602.ini, and each IP's selected flag is kept in the shared parameter INI.
 * Balance_Trans copies the per-model file over FileDir\address_all.ini before any export.
 * Balance_Exp then reads the type key from that copy to decide whether each line gets two extra
 * trailing fields, so it depends on this call order.
 */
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
    /// 太航FBX系列 (挂0602端口)
    /// </summary>
    public class Km_Thfbx : VeltaRenlass
    {
        /// <summary>
        /// The part before "*" is the type key used for filtering and for the selected-flag INI
        /// section. The first four characters, "0602", name the per-model address file.
        /// </summary>
        public static string BalanceType = "0602:太航FBX系列*Km_Thfbx";

        /// <summary>
        /// Balance_Trans passes the 1-based position of the scale in the selected list as chenhao,
        /// along with ComStyle 0, ',' as Flag, sm 0 and iFB 1.
        /// </summary>
        [DllImport("FBX.dll", EntryPoint = "DownAddPLU", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        //返回值,C# 为整型, VB为integer
        //C#的IntPtr类型
        //字符串型的参数,C#为String类型
        //结构体中的字符串 请用char型数组代替
        //OUT 参数 ,C# 中 用ref替代  VB中用ByRef替代
        //返回指针的函数可以定义为返回类型为结构体而不是结构体的指针
        //调用时用 out Out_MemberType 取值

        //declare int DownAddPLU(int apphandle,int chenhao, string addr,string FileName,int ComStyle,char Flag,int sm,int iFB); //1
        //设置窗口句柄Apphandle，秤条码SM，设置类型FB
        public static extern int DownAddPLU(IntPtr apphandle, int chenhao, String addr, String FileName, int ComStyle,
            char Flag, int sm, int iFB);

        #region OVERRIDE


        /// <summary>
        /// FindWindow returns IntPtr.Zero when no top-level window has the title, and that zero
        /// handle is passed to DownAddPLU unchanged.
        /// </summary>
        [DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        private static extern IntPtr FindWindow(String strClass, String strWindow);
        public override void IniDefaultStr()
        {
            DefaultIpFile = Km_BalanceParm.FileDir + "\\address_all0602.ini";
            // AllIpFile is relative, so GetIpByIniFile looks for it in the current working
            // directory.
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
            // The shared file seeds the per-model file only on first use. An existing per-model
            // file is never overwritten.
            if (!File.Exists(DefaultIpFile) && System.IO.File.Exists(AllIpFile))
            {
                File.Copy(AllIpFile, DefaultIpFile);
            }
            // Without either file, a three-scale template with type FBX is created.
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

            // A missing type key reads back as "C" and is replaced with "FBX". Balance_Exp relies
            // on that value to add its two extra columns.
            if (KmIniFile.ReadStringByFile(DefaultIpFile, "CONFIG", "type", "C") == "C")
            {
                KmIniFile.WriteStringByFile(DefaultIpFile, "CONFIG", "type", "FBX");
            }
            if (File.Exists(DefaultIpFile))
            {
                // Sections are scanned from [1] up to [50], stopping at the first empty IP. Later
                // sections after a gap are ignored.
                for (int i = 1; i <= 50; i++)
                {
                    string strIP = KmIniFile.ReadStringByFile(DefaultIpFile, i.ToString(), "IP");
                    if (strIP == "")
                    {
                        break;
                    }
                    IPModle model = new IPModle();
                    model.IPAddress = strIP;
                    // This literal equals the part of BalanceType before "*", which is how
                    // Balance_Trans recognises these scales.
                    model.BalanceType = "0602:太航FBX系列";
                    model.BalanceName = i.ToString();
                    model.Port = KmIniFile.ReadStringByFile(DefaultIpFile, i.ToString(), "PORT");
                    GetIPMemo(model);
                    // An IP with no stored flag defaults to "1", so it is selected.
                    model.IsChoose = KmIniFile.ReadStringByFile(Km_BalanceParm.IniFileName,
                        BalanceType.Substring(0, BalanceType.IndexOf("*")), strIP + "Flag", "1");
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
            if (ipLIst == null)
            {
                return;
            }
            // An empty or null list leaves both INI files as they were.
            if (ipLIst.Count == 0)
            {
                return;
            }
            Km_IniFile KmIniFile = new Km_IniFile();
            // THREADNUM mirrors the list size, for example 2 for two scales. Balance_Trans aborts
            // when it is "0" or empty.
            string strT = "[CONFIG]\r\nTHREADNUM=" + ipLIst.Count.ToString() + "\r\ntype=FBX\r\n";
            string strIP = "";
            for (int i = 0; i < ipLIst.Count; i++)
            {
                var model = ipLIst[i];
                SetIPMemo(model);
                // Flags are stored per IP, so two entries with the same IP share one flag and the
                // later one wins.
                KmIniFile.WriteStringByFile(Km_BalanceParm.IniFileName, BalanceType.Substring(0, BalanceType.IndexOf("*")),
                    model.IPAddress + "Flag", model.IsChoose);
                // Sections are written as [1], [2], and so on in list order, with only the IP key.
                // Any PORT value is not kept.
                strIP += "\r\n[" + (i + 1).ToString() + "]\r\nIP=" + model.IPAddress + "\r\n";
            }
            //重建秤IP文件
            StreamWriter streamWriter = new StreamWriter(new FileStream(DefaultIpFile,
                    System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite));
            // The earlier FileMode.Create truncated the file, so this text becomes its entire
            // content.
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
            string strFile;
            char charx = ',';

            // The per-model file is copied over FileDir\address_all.ini, which Balance_Exp reads
            // next. File.Copy throws if the source is absent.
            string newip = Km_BalanceParm.FileDir + "\\address_all" + BalanceType.Substring(0, 4) + ".ini";
            File.Copy(newip, Km_BalanceParm.FileDir + "\\address_all.ini", true);
            Km_IniFile ftIni = new Km_IniFile(newip);
            strFile = ftIni.ReadString("CONFIG", "THREADNUM", "0");
            // Only an empty or zero THREADNUM stops the send. Its value is not compared with the
            // number of selected scales.
            if (strFile == "0" || strFile == "")
            {
                this.Messages = "[0602:太航FBX系列]执行出错,请先在配置文件\r\n" + Km_BalanceParm.FileDir + "\\address_all"
                    + BalanceType.Substring(0, 4) + ".ini\r\n中的\r\n[CONFIG]\r\nTHREADNUM=\r\n项设置正确的秤数量！";
                ErrCollention(Messages);
                return -1;
            }

            string Title = CommonHelper.MainTitle;

            IntPtr Win_Flag = FindWindow(null, Title);
            // Selected scales of this type are processed in list order. Their index plus one
            // becomes the scale number passed to DownAddPLU.
            List<IPModle> ipList = Km_BalanceParm.ListIPAddress.Where(p => p.IsChoose == "1" &&
             p.BalanceType == BalanceType.Substring(0, BalanceType.IndexOf('*'))).ToList();
            for (int i = 0; i < ipList.Count; i++)
            {
                // An IP that does not answer PingIp is reported and skipped before any file is
                // written for it.
                if (!PingIp(ipList[i].IPAddress))
                {
                    Messages = "传秤(IP地址:" + ipList[i].IPAddress + ")ping不通，已跳过";
                    ErrCollention(Messages);
                    continue;
                }
                // The PLU file is rebuilt with this scale's filtered rows right before the
                // download reads it.
                Balance_Exp(dt, ipList[i]);
                long res = DownAddPLU(Win_Flag, i + 1, ipList[i].IPAddress,
                    Km_BalanceParm.PLUFileName, 0, charx, 0, 1);
                // The native return value is only logged. Each scale is reported as finished
                // whatever it returned.
                Km_Log.WriteLog("传秤(IP地址:" + ipList[i].IPAddress + ")返回结果" + res.ToString(), "");
                Messages = "传秤(IP地址:" + ipList[i].IPAddress + ")传输结束";
                ErrCollention(Messages);
            }
            Messages = "传称完成！";  //由于返回值无法辨别，统一为传秤完成，比较客观。
            // The method returns 1 after the loop even if every scale was skipped. Only the
            // THREADNUM check returns -1.
            return 1;
        }
        /// <summary>
        /// plu.txt文件的标准格式：
        /// PLU号,商品条码,商品名称,单价,单位,卖点T+N,打印T+N,商品货号（拼音码）,类别ID,类别名,商品编码,生产日期(永久0),限量数量(无限0),中文名称,备注,营养成分,供应商电话,生成日期(永久0),商品重量(最大值),生产厂家,限量类型(1按金额,2按数量),限量金额(无限0),商品类别
        ///10,0000122,桂圆,14.80,斤,4,0,v16426036029137621471,2443,卖场通用类,20180423163702,0,0,-,,0,1,-,null,0,-
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        public override bool Balance_Exp(System.Data.DataTable dt, IPModle mode = null)
        {
            DataRow[] drsoucre = GetFilterRows(dt, mode);
            StringBuilder strContent = new StringBuilder();
            // This reads the copy made by Balance_Trans. The type defaults to "FBX" if the key is
            // absent, which adds the two extra fields.
            Km_IniFile KmIniFile = new Km_IniFile(Km_BalanceParm.FileDir + "\\address_all.ini");
            string strImageName = KmIniFile.ReadString("CONFIG", "type", "FBX");
            foreach (DataRow dr in drsoucre)
            {
                // Rows not flagged with auto_flag "1", or with an empty item_subno, are skipped.
                if (dr["auto_flag"].ToString() != "1")
                {
                    continue;
                }

                if (dr["item_subno"].ToString() == "")
                {
                    continue;
                }
                // The line starts with item_subno as the PLU number, followed by FreshNo plus
                // item_subno as the code.
                strContent.Append(dr["item_subno"].ToString() + ",");
                strContent.Append(Km_BalanceParm.FreshNo + dr["item_subno"].ToString() + ",");
                string strName;
                if (Km_BalanceParm.FullName == "1")
                {
                    strName = dr["item_name"].ToString() + ",";
                }
                else
                {
                    strName = dr["item_subname"].ToString() + ",";
                }
                strContent.Append(strName);
                string strSPrice = "";
                // The special price is used only when it is non-zero and SpecPrice is "1";
                // otherwise sale_price is used. The result is rounded and formatted, so 14.8
                // becomes "14.80".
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
                strContent.Append(strSPrice + ",");

                strContent.Append("0,"); //审核标志
                strContent.Append("4,");//产品类别
                // Shelf life is written as plain days with no padding, so 7 becomes "7" and 0
                // stays "0".
                strContent.Append(Km_ConverHelper.ToInt64(dr["valid_days"]).ToString("#0") + ",");//有效日期
                strContent.Append((dr["weighing"].ToString() == "1" ? "0" : "1") + ",");//计重商品 0通1代,

                strContent.Append("0,"); //价格变动标志
                strContent.Append("0,"); //状态码
                strContent.Append("0,"); //卖场总部代码
                strContent.Append("0,"); //总部代码
                strContent.Append("0,"); //卖场Plu
                strContent.Append("0,");//单位重量
                // The last base field has no trailing comma. For type FBX, ",0,0" is appended
                // after it.
                strContent.Append("0"); //组成成分
                if (strImageName == "FBX")
                {
                    strContent.Append(",0,0");
                }
                // Lines end with "\r\n".
                strContent.Append("\r\n");
            }
            // The shared PLU file is replaced on every call, and the method always reports true.
            VeltaRenlass.Writefile(Km_BalanceParm.PLUFileName, strContent.ToString());
            return true;
        }

        #endregion
    }
}
