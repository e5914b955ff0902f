/*
 * Sends product data to networked scales by writing XML files into a nicks subfolder of FileDir
 * and then launching the SDLSyncT.exe sync executable from that folder. GetIpByIniFile reads scale
 * entries from ip.ini, and writes a two-scale default file first when none exists. SetIpToIniFile
 * rewrites ip.ini and also produces Ip.xml, which lists only the chosen scales. Balance_Trans
 * picks one row set from the first matching scale entry and turns each eligible row into a PLU
 * element in Plu.xml. It then runs the executable with the current directory switched to the nicks
 * folder. Only one Plu.xml is built per call, however many scales are configured.
 */
using Km_ProxyBalance;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using veltaren.Model;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;

namespace veltaren.TelvaTo
{

    /// <summary>
    /// 耐克斯MDS/ADS系列
    /// 需要SDLSyncT.exe 接口 支持直接传秤
    /// 所有秤统一传输一致商品
    /// </summary>
    public class Km_Niks : VeltaRenlass
    {
        //直接传
        public static string BalanceType = ("1401:耐克斯MDS/ADS系列条码*Km_Niks");
        //定义IP配置文件
        public static string DefaultIpFile_ipini = Km_BalanceParm.FileDir + @"\nicks\ip.ini";
        /// <summary>
        /// Rebuilt by SetIpToIniFile from the chosen entries only; it sits beside ip.ini in the
        /// nicks folder.
        /// </summary>
        public static string DefaultIpFile_ipxml = Km_BalanceParm.FileDir + @"\nicks\Ip.xml";

        /// <summary>
        /// 配置初始化
        /// </summary>
        public override void IniDefaultStr()
        {
            //秤体编号配置(不能重复)
            DefaultIpFile = DefaultIpFile_ipini;
            //秤类型配置,单独给一个目录
            AllIpFile = "";
            //默认PLU
            DefaultPlu = Km_BalanceParm.FileDir + @"\nicks\Plu.xml";
            //配置摘要
            DefaultMemo = "本款秤支持直接传秤，如存在多个联网秤，其传入的商品都一样！";
            //设置摘要
            DefaultNotes = "确保程序目录下存在SDLSyncT.exe。传称成功需要录入正确的联网秤IP和端口！";
        }

        /// <summary>
        /// 读取IP地址及相关信息
        /// </summary>
        /// <returns></returns>
        public override List<IPModle> GetIpByIniFile()
        {
            List<IPModle> ipModles = new List<IPModle>();

            //判断子目录是否存在
            if (!System.IO.Directory.CreateDirectory(Km_BalanceParm.FileDir + @"\nicks").Exists)
            {
                return ipModles;
            }

            //下列内容主要用于初始化 ini文件（初始化就是直接写入默认的东西）
            if (!File.Exists(DefaultIpFile_ipini))
            {
                //本款秤支持直接传秤，需要设置ip, 不支持商品删除操作
                Km_IniFile iniFile1 = new Km_IniFile(DefaultIpFile);
                // Each numbered section is one scale holding its chosen flag, port and address.
                // This write goes through DefaultIpFile, which IniDefaultStr points at the same
                // ip.ini path, so IniDefaultStr must have run before this method.
                iniFile1.WriteString("1", "configs", "1");
                iniFile1.WriteString("1", "PORT", "33581");
                iniFile1.WriteString("1", "IP", "192.168.1.107");
                iniFile1.WriteString("2", "configs", "1");
                iniFile1.WriteString("2", "PORT", "33581");
                iniFile1.WriteString("2", "IP", "192.168.252.124");
                // Resets the memo and notes on the factory's shared balance instance as well, not
                // only on this object.
                Km_Balance_Factory.balance.DefaultMemo = "本款秤支持直接传秤，如存在多个联网秤，其传入的商品都一样！";
                Km_Balance_Factory.balance.DefaultNotes = "确保程序目录下存在SDLSyncT.exe。传称成功需要录入正确的联网秤IP和端口！";
            }

            Km_IniFile iniFile = new Km_IniFile();
            // dllName is the BalanceType text before '*', i.e. the code and display name without
            // the class name; each entry is tagged with it so Balance_Trans can match entries to
            // this scale type.
            string dllName = BalanceType.Substring(0, BalanceType.IndexOf("*"));
            if (File.Exists(DefaultIpFile_ipini))
            {
                //读取各项下的IP、端口
                for (int i = 1, j = 200; i <= j; i++)
                {
                    // Sections 1 through 200 are probed and gaps are allowed, because an empty IP
                    // only skips that number. A missing configs key defaults to '1', so an entry
                    // without it counts as chosen.
                    string strIp = iniFile.ReadStringByFile(DefaultIpFile_ipini, i.ToString(), "IP", "");
                    string port = iniFile.ReadStringByFile(DefaultIpFile_ipini, i.ToString(), "PORT", "");
                    string configs = iniFile.ReadStringByFile(DefaultIpFile_ipini, i.ToString(), "configs", "1");
                    if (strIp == "")
                    {
                        continue;
                    }
                    IPModle iPModle = new IPModle() { IPAddress = strIp, Port = port, IsChoose = configs, BalanceType = dllName };
                    GetIPMemo(iPModle);
                    ipModles.Add(iPModle);
                }
            }
            return ipModles;
        }


        /// <summary>
        /// 保存秤体IP地址
        /// </summary>
        /// <param name="ipLIst"></param>
        public override void SetIpToIniFile(List<IPModle> ipLIst)
        {
            // A null or empty list returns before anything is deleted, so both ip.ini and Ip.xml
            // keep their previous contents.
            if (ipLIst == null)
                return;
            if (ipLIst.Count == 0)
                return;

            StringBuilder ipConfig = new StringBuilder();
            // Deleting first means sections left over from a longer earlier list cannot survive;
            // the list is renumbered 1..n in its current order.
            File.Delete(DefaultIpFile_ipini);

            //标准设置方式
            Km_IniFile iniFile1 = new Km_IniFile(DefaultIpFile_ipini);

            for (int i = 0; i < ipLIst.Count; i++)
            {
                IPModle iPModle = ipLIst[i];
                iniFile1.WriteString((i + 1).ToString(), "configs", iPModle.IsChoose);
                iniFile1.WriteString((i + 1).ToString(), "IP", iPModle.IPAddress);
                iniFile1.WriteString((i + 1).ToString(), "PORT", iPModle.Port);
                SetIPMemo(iPModle);
                // Only chosen scales reach Ip.xml. For example, three entries flagged 1, 0, 1
                // write sections 1-3 to ip.ini but only two address/port pairs to Ip.xml.
                if (iPModle.IsChoose == "1")
                {
                    ipConfig.Append(" <IpAddress>" + iPModle.IPAddress + "</IpAddress>\r\n");
                    ipConfig.Append(" <IpPort>" + iPModle.Port + "</IpPort>\r\n");
                }
            }

            //ADS的IP文件
            StringBuilder IP = new StringBuilder();
            IP.Append("<?xml version='1.0' standalone='yes'?> \r\n");
            IP.Append("<DocumentElement> \r\n");
            IP.Append("<NetMachine> \r\n");
            IP.Append(ipConfig.ToString());
            IP.Append("</NetMachine> \r\n");
            IP.Append("</DocumentElement> \r\n");
            // FileMode.Create truncates any earlier Ip.xml; a list with no chosen scale still
            // writes the wrapper elements with no address inside.
            StreamWriter sw = new StreamWriter(new FileStream(DefaultIpFile_ipxml, FileMode.Create, FileAccess.ReadWrite));
            sw.Write(IP.ToString());
            sw.Flush();
            sw.Close();
        }




        /// <summary>
        /// 传秤处理
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        /// 20200410直接调用接口商品文件 
        public override int Balance_Trans(DataTable dt)
        {
            String path_app = Km_BalanceParm.FileDir + @"\nicks";
            // A fresh result object is created per call; later steps fill its message and status
            // and pass it to ListBalanceResult.
            this.BalanceResult = new RespBalanceResult();
            //判断子目录是否存在
            if (!System.IO.Directory.CreateDirectory(path_app).Exists)
            {
                // Reached only if the folder still reports as absent after CreateDirectory; the
                // failure is logged and listed with status -1.
                Messages = ("请先将接口文件拷贝到安装目录的nicks下!");
                //记录异常日志
                ErrCollention(Messages);

                this.BalanceResult.Message = Messages;
                this.BalanceResult.Status = -1;
                ListBalanceResult(this.BalanceResult);
                return -1;
            }
            string itemNo;
            string weigItem;
            string PLUPrice;
            string validDate;
            string itemName;
            string itemSubNo;
            string itemid = "";
            DataRow[] drs;

            string dllName = BalanceType.Substring(0, BalanceType.IndexOf("*"));//当前传秤类型

            //绑定上传数据
            drs = dt.Select("1=1");
            //只同时选取一个进行处理 根据当前选择继续处理
            for (int i = 0; i < Km_BalanceParm.ListIPAddress.Count; i++)
            {
                // drs starts as every row of dt (the '1=1' filter), and that is what gets sent if
                // no entry matches. The loop stops at the first entry that is chosen or tagged
                // with this type, and narrows the rows through GetFilterRows for that entry. Each
                // entry passed over before it has its address and port copied into BalanceResult
                // and listed.
                if (Km_BalanceParm.ListIPAddress[i].IsChoose == "1" || Km_BalanceParm.ListIPAddress[i].BalanceType == dllName)
                {
                    //获取这个 同样的数据范围
                    drs = GetFilterRows(dt, Km_BalanceParm.ListIPAddress[i]);
                    break;
                }
                else
                {
                    BalanceResult.Ip = Km_BalanceParm.ListIPAddress[i].IPAddress;
                    BalanceResult.Port = Km_BalanceParm.ListIPAddress[i].Port;
                    ListBalanceResult(BalanceResult);
                }
            }

            // The Plu.xml body holds one PLU element per eligible row inside a DocumentElement
            // root.
            StringBuilder sb = new StringBuilder();
            sb.Append("<?xml version='1.0' encoding='UTF-8'?>");
            sb.Append("<DocumentElement>\r\n");

            foreach (DataRow dr in drs)
            {
                //PLU编码必须>0
                itemNo = dr["item_no"].ToString().Trim();

                itemSubNo = dr["item_subno"].ToString().Trim();
                // Rows with a blank item_no, or with an auto_flag other than '1', are left out.
                if (itemNo == "")
                {
                    continue;
                }

                if (dr["auto_flag"].ToString() != "1")
                {
                    continue;
                }

                //称类型
                if (dr["weighing"] == null || dr["weighing"].ToString() == "1")
                {
                    // A weighing value of '1' gives unit 3 and any other value gives 2; a DBNull
                    // cell reads as an empty string and so gives 2.
                    weigItem = "3";
                }
                else
                {
                    weigItem = "2";
                }
                //构造促销价格
                if (dr["spec_price"] == null || Km_ConverHelper.ToDecimal(dr["spec_price"]) == decimal.Zero || Km_BalanceParm.SpecPrice != "1")
                {
                    // The special price is used only when it is non-zero and the SpecPrice setting
                    // is '1'; otherwise sale_price is used. Four decimals are kept, e.g. 12.34567
                    // becomes 12.3457.
                    PLUPrice = (Math.Round(Km_ConverHelper.ToDecimal(dr["sale_price"]), 4)).ToString();
                }
                else
                {
                    PLUPrice = (Math.Round(Km_ConverHelper.ToDecimal(dr["spec_price"]), 4)).ToString();
                }

                //保质天数
                validDate = dr["valid_days"] == null ? "0" : dr["valid_days"].ToString();
                itemName = dr["item_name"].ToString().Trim();

                // PLUID comes from the id column, not from item_no.
                itemid = dr["id"].ToString();

                sb.Append("<PLU>\r\n");
                sb.Append(" <PLUID>" + itemid + "</PLUID>\r\n");
                // SecurityElement.Escape turns XML-special characters into entities, e.g. 'A&B'
                // becomes 'A&amp;B'; the remark and the other fields are inserted as they are.
                sb.Append(" <Name>" + System.Security.SecurityElement.Escape(itemName) + "</Name>\r\n");
                sb.Append(" <Remark>" + itemSubNo + "</Remark> \r\n");
                sb.Append(" <UnitID>" + weigItem + "</UnitID> \r\n");
                sb.Append(" <Tare></Tare> \r\n");
                sb.Append(" <Price>" + PLUPrice + "</Price>\r\n");
                sb.Append(" <PC_UD>" + validDate + "</PC_UD> \r\n");
                sb.Append(" <Packtype></Packtype> \r\n");
                sb.Append(" <PackValue></PackValue>\r\n");
                sb.Append(" <PackDeviation></PackDeviation> \r\n");
                sb.Append(" <BarF1></BarF1>\r\n");
                sb.Append(" <Text1></Text1>\r\n");
                sb.Append(" </PLU> \r\n");
            }
            sb.Append(" </DocumentElement> \r\n");
            
            try
            {
                // Plu.xml is rewritten whole, so each call replaces the previous goods list. A
                // write failure is caught below and reported with status -1.
                WritefileXML(Km_BalanceParm.FileDir + @"\nicks\Plu.xml", sb.ToString());
            }
            catch (Exception ex)
            {
                Messages = "写入商品文件失败:" + ex.Message;
                //记录异常日志
                ErrCollention(Messages);

                this.BalanceResult.Message = Messages;
                this.BalanceResult.Status = -1;
                ListBalanceResult(this.BalanceResult);
                return -1;
            }
            //由于保存对应秤的日志是按照传入的先后 记录的，所以现在使用直接跳转目录执行
            Directory.SetCurrentDirectory(Km_BalanceParm.FileDir + @"\nicks");
          
            // No arguments are passed. The current directory is switched to nicks just before the
            // run and set back to FileDir after it, and the change is process-wide for that span.
            var iReturn =  RunExeByProcess(Km_BalanceParm.FileDir + @"\nicks\SDLSyncT.exe", "", "", false, false);
            Directory.SetCurrentDirectory(Km_BalanceParm.FileDir);

            Messages = "传称成功！";
            //记录日志
            ErrCollention(Messages);
            // The success message and status 1 are set whatever RunExeByProcess returned; that
            // value is what the method returns.
            this.BalanceResult.Message = "传输服务成功！为确保传秤成功，请人工核对秤上的价格!";
            this.BalanceResult.Status = 1;
            ListBalanceResult(this.BalanceResult);
            return iReturn;
        }

        /// <summary>
        /// 将string写入文件
        /// </summary>
        /// <param name="filename">完整的文件名</param>
        /// <param name="str">要写入的字符串</param>
        /// <param name="ex">Exception</param>
        public static void WritefileXML(string filename, String str, Exception ex = null)
        {
            // A failed write throws to the caller, which reports the transfer as failed.
            StreamWriter sw = new StreamWriter(new FileStream(filename, FileMode.Create, FileAccess.ReadWrite));
            // WriteLine adds a line break after the content, and FileMode.Create truncates an
            // existing file first.
            sw.WriteLine(str);
            sw.Flush();
            sw.Close();
        }
    }

}
