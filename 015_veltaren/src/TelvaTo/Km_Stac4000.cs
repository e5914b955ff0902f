/*
 * Sends products to networked scales through the native scSendPluAstra function in scsdll.dll,
 * making one call per chosen scale. The scale list lives in a UTF-16 ini file with a CONFIG scale
 * count and numbered sections that each hold one address. Each scale's chosen flag is kept
 * separately, in the main ini under this type's section. GetIpByIniFile and SetIpToIniFile read
 * and rebuild that pair. Balance_Trans copies the list file to scaleaddress4000.ini and checks the
 * count. It then builds a newline-separated, comma-delimited record text per scale and sends it,
 * pausing after each send.
 */
using Km_ProxyBalance;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using veltaren.Model;

namespace veltaren.TelvaTo
{

    /// <summary>
    /// 石田秤 AC-4000  接口dll scsdll.dll  自己本身支持传入多个IP
    /// </summary>
    public class Km_Stac4000 : VeltaRenlass
    {
        //3:称重标记：要为'1'，否则秤的限制功能无效。
        //6:特別保質期：使用特別保質期 0:無效 1:有効 7:特別保質期+賞味期限'EXQYYYY.MM.DD'：特別保質期右寄せ印字 'EXQYYYYMMDD'：特別保質期左寄せ印字
        //[直接传入]插入、更新块，最大2000单位。需传入空格隔开每行，每行逗号隔开  -2101 秤已经超过了规定的文件大小。
        //秤IP不存在 -2001 ，检查连接管口是否被占用。
        //-2102 部分超出商品编号限制。-2103 部分的记录书写有错误。-2104 部分的计数超过了规定的数量。
        [DllImport("scsdll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "scSendPluAstra")]
        //传入的字符串类型做了转换
        private static extern int scSendPluAstraNative(string PluData, string IpAddress, int PortNo);

        /// <summary>
        /// Casts the 64-bit port to int without a range check, and C#'s default unchecked cast
        /// wraps values outside the int range. The native result is widened back to Int64.
        /// </summary>
        public static Int64 scSendPluAstra(string PluData, string IpAddress, Int64 PortNo)
        {
            return scSendPluAstraNative(PluData, IpAddress, (int)PortNo);
        }

        //直接传
        public static string BalanceType = ("0503:石田AC-4000*Km_Stac4000");

        /// <summary>
        /// 配置初始化
        /// 石田IP配置信息采用，分隔进行配置
        /// </summary>
        public override void IniDefaultStr()
        {
            //秤体编号配置(不能重复)
            DefaultIpFile = Km_BalanceParm.FileDir + "\\scaleaddress40000503.ini";

            //秤类型配置
            AllIpFile = "scaleaddress4000.ini";

            //默认PLU
            DefaultPlu = Km_BalanceParm.FileDir + @"\plu.txt";
            //配置摘要
            DefaultMemo = "本款秤支持直接传秤，配置文件" + DefaultIpFile;
            //设置摘要
            DefaultNotes = "确保程序目录下存在接口文件scsdll.dll，需要设置正确的多秤传输数和IP地址即可。";
        }



        /// <summary>
        /// 读取IP地址及相关信息
        /// </summary>
        /// <returns></returns>
        public override List<IPModle> GetIpByIniFile()
        {
            // AllIpFile is a bare file name, so the copy source below is resolved against the
            // process's current directory.
            Km_IniFile iniFile = new Km_IniFile();
            //读取各项下的IP
            List<IPModle> ipList = new List<IPModle>();
            //如果ip配置文件不存在
            if (!File.Exists(DefaultIpFile) && File.Exists(AllIpFile))
            {
                //拷贝配置
                File.Copy(AllIpFile, DefaultIpFile, false);
            }

            //下列内容主要用于初始化 ini文件（初始化就是直接写入默认的东西）
            if (!File.Exists(DefaultIpFile))
            {
                //本款秤支持直接传秤，不支持商品删除操作
                StreamWriter streamWriter = new StreamWriter(new FileStream(DefaultIpFile, FileMode.Create, FileAccess.ReadWrite), Encoding.Unicode);
                // Written with Encoding.Unicode, so the file is UTF-16. The default has a count of
                // 3 and three numbered sections with one address key each.
                string strIni = "[CONFIG]\r\n多秤传输=3\r\n\r\n[1]\r\n石田秤IP地址=192.168.252.100\r\n\r\n[2]\r\n石田秤IP地址=192.168.252.26\r\n\r\n[3]\r\n石田秤IP地址=192.168.252.101\r\n";
                streamWriter.Write(strIni);
                streamWriter.Flush();
                streamWriter.Close();
            }
            if (File.Exists(DefaultIpFile))
            {
                //直接设置符合原始的规则
                for (int i = 1; i <= 50; i++)
                {

                    //获取硬件传秤类型 石田秤的类型前4位有区分类型
                    string dllName = BalanceType.Substring(0, BalanceType.IndexOf("*"));
                    //根据类型设置数据
                    String ip = iniFile.ReadStringByFile(DefaultIpFile, i.ToString(), "石田秤IP地址", "");
                    // Sections are read from 1 up to 50 and stop at the first one without an
                    // address, so a gap ends the list.
                    if (ip == "")
                    {
                        break;
                    }

                    //配置项目
                    IPModle iPModle = new IPModle() { IPAddress = ip, IsChoose = iniFile.ReadStringByFile(Km_BalanceParm.IniFileName, dllName, ip + "Flag", "1"), BalanceType = dllName, BalanceName = i.ToString(), Port = iniFile.ReadStringByFile(DefaultIpFile, i.ToString(), "PORT", "") };
                    GetIPMemo(iPModle);
                    ipList.Add(iPModle);
                }
            }

            return ipList;
        }

        //[配置][3]下的【石田秤IP地址】
        //[多秤传输]后设置为3，这里就需要分析出来

        /// <summary>
        /// 保存秤体IP地址
        /// 选中标记保存到[秤体类型]
        /// </summary>
        /// <param name="ipLIst"></param>
        public override void SetIpToIniFile(List<IPModle> ipLIst)
        {
            // A null or empty list leaves both files unchanged.
            if (ipLIst == null)
                return;
            if (ipLIst.Count == 0)
                return;

            //标准设置方式
            Km_IniFile iniFile = new Km_IniFile();

            //配置第一行
            string curInfo = "[CONFIG]\r\n多秤传输=" + ipLIst.Count.ToString() + "\r\n";
            string cur = "";
            string dllName = BalanceType.Substring(0, BalanceType.IndexOf("*"));
            for (int i = 0; i < ipLIst.Count; i++)
            {
                IPModle iPModle = ipLIst[i];
                SetIPMemo(iPModle);
                // The flag is keyed by address, so two entries with the same address share one
                // flag and the later write wins.
                iniFile.WriteStringByFile(Km_BalanceParm.IniFileName, dllName, iPModle.IPAddress + "Flag", iPModle.IsChoose);
                // For example, two entries give a CONFIG count of 2 followed by sections [1] and
                // [2], each with one address line; the count always equals the list length.
                cur = cur + "\r\n[" + (i + 1).ToString() + "]\r\n石田秤IP地址=" + iPModle.IPAddress + "\r\n";
            }
            //重新构建ini文件
            StreamWriter streamWriter = new StreamWriter(new FileStream(DefaultIpFile, FileMode.Create, FileAccess.ReadWrite), Encoding.Unicode);
            // The whole file is rewritten in UTF-16, which drops any keys the sections held
            // before.
            streamWriter.Write(curInfo + cur);
            streamWriter.Flush();
            streamWriter.Close();
        }



        /// <summary>
        /// 传秤处理
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public override int Balance_Trans(DataTable dt)
        {
            //更新秤的配置文件
            //上一次ip  
            string curIpFile = Km_BalanceParm.FileDir + @"\scaleaddress4000" + BalanceType.Substring(0, 4) + ".ini";
            //规则上需要通过拷贝处理，但是拷贝的方式配置终究不好设置
            File.Copy(curIpFile, Km_BalanceParm.FileDir + "\\scaleaddress4000.ini", true);

            // curIpFile is built from the first four characters of BalanceType and so names the
            // same file as DefaultIpFile. The copy above throws if that file is missing, and
            // overwrites scaleaddress4000.ini, which GetIpByIniFile uses as its copy source.
            Km_IniFile iniOfAc = new Km_IniFile(curIpFile);
            //获取配置的秤体数
            String claNum = iniOfAc.ReadString("CONFIG", "多秤传输", "0");
            //配置0代表不传输
            if (claNum == "0")
            {
                // A count of '0', or a missing key (which defaults to '0'), stops before any send.
                // Any other value proceeds, because the count is not used further.
                this.Messages = ("请先在配置文件\r\n" + curIpFile + "\r\n中的\r\n[CONFIG]\r\n多秤传输=\r\n项设置正确的秤数量！");
                ErrCollention(Messages);
                return -1;
            }

            //过滤选中和正确的秤体IP 
            List<IPModle> listSelect = Km_BalanceParm.ListIPAddress.Where(p => p.IsChoose == "1" && p.BalanceType == BalanceType.Substring(0, BalanceType.IndexOf("*"))).ToList();
            // Only entries that are chosen and tagged with this type are sent, each with its own
            // filtered rows.
            for (int j = 0; j < listSelect.Count(); j++)
            {
                //传入数据行集合
                DataRow[] drs = GetFilterRows(dt, listSelect[j]);
                //构建商品资料{“,”分割 “/n”存储下一条数据}
                StringBuilder pluStr = new StringBuilder();
                //构建PLU 
                foreach (DataRow dr in drs)
                {
                    // Rows whose auto_flag is not '1', or whose item_subno is empty, are skipped.
                    if (dr["auto_flag"].ToString() != "1")
                    {
                        continue;
                    }
                    //开始构建
                    if (dr["item_subno"].ToString() == "")
                    {
                        continue;
                    }
                    //PLU，部门编号
                    pluStr.Append(dr["id"].ToString() + ",");
                    //计量重量
                    pluStr.Append((dr["weighing"].ToString() == "1" ? "0" : "1") + ",");

                    //存储单价[当存在特价时采用特价进行传输]小于16位
                    string PLUPrice;
                    //构造特价
                    if (dr["spec_price"] == null || Km_ConverHelper.ToDecimal(dr["spec_price"]) == decimal.Zero || Km_BalanceParm.SpecPrice != "1")
                    {
                        // spec_price is used only when it is non-zero and SpecPrice is '1'. The
                        // price is sent in hundredths: 12.345 rounds to 12.34 because decimal
                        // Math.Round rounds halves to even, times 100 gives 1234.00, and
                        // '#######0' prints 1234.
                        PLUPrice = (Math.Round(Km_ConverHelper.ToDecimal(dr["sale_price"]), 2) * 100).ToString("#######0");
                    }
                    else
                    {
                        PLUPrice = (Math.Round(Km_ConverHelper.ToDecimal(dr["spec_price"]), 2) * 100).ToString("#######0");
                    }

                    //售价单价
                    pluStr.Append((PLUPrice) + ",");
                    //定重
                    pluStr.Append("0,");
                    //单位重
                    pluStr.Append("0,");
                    //打印标签号码
                    pluStr.Append("1,");
                    //重量和打印的日期数量  注意这个量不是保质的量？
                    pluStr.Append(dr["valid_days"].ToString() + ",");
                    //扫描码（条形码）
                    pluStr.Append("0,");
                    //单品ID
                    pluStr.Append(dr["item_subno"].ToString() + ",");
                    //电码
                    pluStr.Append("0,0,0,");
                    //台头
                    pluStr.Append(dr["item_subno"].ToString() + ",");
                    //生产日期（0:不使用，1:右对齐，2:左对齐)
                    pluStr.Append("0,");
                    //包装送出时刻(0:不使用，1:右对齐，2:左对齐)
                    pluStr.Append("0,");
                    //保质期限时刻(0:不使用，1:右对齐，2:左对齐)
                    pluStr.Append("0,");
                    //品名类型(01:品名+规格,10:品番,11:品名+品番)
                    pluStr.Append("1,");
                    //商品名称
                    string itemName;
                    //Km_BalanceParm.FullName =1 读取全部名称
                    if (Km_BalanceParm.FullName == "1")
                    {
                        // FullName '1' sends item_name; any other value sends item_subname.
                        itemName = dr["item_name"].ToString();
                    }
                    else
                    {
                        itemName = dr["item_subname"].ToString();
                    }
                    pluStr.Append(itemName);
                    pluStr.Append("\n");
                }

                //传参数 ipAdd, ipNo, pluData
                long isOk = scSendPluAstra(pluStr.ToString(), listSelect[j].IPAddress, 50031);
                // Each send is followed by a 20-second pause, so n chosen scales take at least
                // 20·n seconds.
                Thread.Sleep(20000);
                // A negative native result is reported as failure; zero or positive counts as
                // complete.
                if (isOk < 0)
                {
                    this.Messages = "IP[" + listSelect[j].IPAddress + "]传送商品资料失败！";
                    ErrCollention(this.Messages);
                }
                else
                {
                    this.Messages = "IP[" + listSelect[j].IPAddress + "]传输完成！";
                    ErrCollention(this.Messages);
                }
            }
            // Returns 1 once past the count check, whatever the individual sends returned.
            return 1;
        }


    }
}
