/*
 * Writes a comma-separated item file for each chosen scale and then runs the external bcs100.exe
 * in Km_BalanceParm.FileDir to send the files. Scale settings live in AllIpFile as numbered
 * sections, with a CONFIG/THREADNUM key giving how many sections are read. Per-address supplier,
 * class and department filters are kept in Km_BalanceParm.IniFileName under the type code.
 * SetIpToIniFile also rebuilds DefaultIpFile with a "DB Scale" section that pairs each chosen
 * address with a bcsplu<N>.txt path. Balance_Trans writes bcsplu<N>.txt files before starting the
 * program, and in both methods N is a list position plus one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.IO;
using veltaren.Model;
using Km_ProxyBalance;
using SMScaleDLL;

namespace veltaren.TelvaTo
{
    /// <summary>
    /// 数衡BCS-100直接传称
    /// </summary>
    public class Km_Sh0901 : VeltaRenlass
    {
        #region 默认配置参数
        /// <summary>
        /// 数衡公司BCS-100控件传称
        /// </summary>
        public static string BalanceType = "0901:数衡BCS-100*Km_Sh0901";
        #endregion

        /// <summary>
        /// 设置默认值
        /// </summary>
        public override void IniDefaultStr()
        {
            DefaultIpFile = Km_BalanceParm.FileDir + "\\BCS-100.ini";
            AllIpFile = Km_BalanceParm.FileDir + "\\bcs100_all.ini";
            DefaultPlu = "";
            DefaultMemo = "本款秤支持直接传秤，配置文件"+DefaultIpFile;
            DefaultNotes = "后台新增数衡BCS-100直接传秤功能，在"+DefaultIpFile+"设置正确的IP地址即可。";
        }

        /// <summary>
        /// 通过配置文件获取电脑秤IP
        /// </summary>
        public override List<IPModle> GetIpByIniFile()
        {
            // Built without a path, because every call below names its file explicitly.
            Km_IniFile km_initFile = new Km_IniFile();
            List<IPModle> ms = new List<IPModle>();
            // When AllIpFile is missing, two sample sections are written with THREADNUM 3. Section
            // 3 has no IP and is skipped, so two entries come back.
            if (!File.Exists(AllIpFile))
            {
                km_initFile.WriteStringByFile(AllIpFile, "CONFIG", "THREADNUM", "3");
                km_initFile.WriteStringByFile(AllIpFile, "1", "configs", "1");
                km_initFile.WriteStringByFile(AllIpFile, "1", "IP", "192.168.252.66");
                km_initFile.WriteStringByFile(AllIpFile, "1", "PORT", "");
                km_initFile.WriteStringByFile(AllIpFile, "1", "MEMO", "fruit scale");
                km_initFile.WriteStringByFile(AllIpFile, "2", "configs", "1");
                km_initFile.WriteStringByFile(AllIpFile, "2", "IP", "192.168.252.67");
                km_initFile.WriteStringByFile(AllIpFile, "2", "PORT", "");
                km_initFile.WriteStringByFile(AllIpFile, "2", "MEMO", "sea food");
            }
            if (File.Exists(AllIpFile))
            {
                // THREADNUM bounds the scan; when the key is missing, the default "0" means no
                // entries are read.
                int balanceNumMax = Km_ConverHelper.ToInt(km_initFile.ReadStringByFile(AllIpFile, "CONFIG","THREADNUM","0"));//已经配置的传秤个数
                string balanceType = BalanceType.Substring(0, BalanceType.IndexOf("*"));
                for (int i = 1; i <= balanceNumMax; i++)
                {
                    var ipAddress = km_initFile.ReadStringByFile(AllIpFile, i.ToString(), "IP", "");
                    if (ipAddress == "") continue;
                    // PORT, Name and MEMO fall back to the section number when missing. For
                    // example, section 2 without a Name gets BalanceName "2". The filters are read
                    // from the main INI under keys made from the address, such as address + "SUP".
                    IPModle ipModle = new IPModle()
                    {
                        IPAddress = ipAddress,
                        Port = km_initFile.ReadStringByFile(AllIpFile, i.ToString(), "PORT", i.ToString()),
                        BalanceName = km_initFile.ReadStringByFile(AllIpFile, i.ToString(), "Name", i.ToString()),
                        Memo = km_initFile.ReadStringByFile(AllIpFile, i.ToString(), "MEMO", i.ToString()),
                        BalanceType = balanceType,
                        SupNo = km_initFile.ReadStringByFile(Km_BalanceParm.IniFileName, balanceType, ipAddress + "SUP", ""),
                        ClassNo = km_initFile.ReadStringByFile(Km_BalanceParm.IniFileName, balanceType, ipAddress + "CLS", ""),
                        DeptNo = km_initFile.ReadStringByFile(Km_BalanceParm.IniFileName, balanceType, ipAddress + "DEPT", ""),
                    };
                    // A missing configs key defaults to "1", so a section counts as chosen unless
                    // it is explicitly set otherwise.
                    if (km_initFile.ReadStringByFile(AllIpFile, i.ToString(), "configs", "1") == "1")
                    {
                        ipModle.IsChoose = "1";
                    }
                    else
                    {
                        ipModle.IsChoose = "0";
                    }
                    ms.Add(ipModle);
                }
            }
            return ms;
        }

        /// <summary>
        /// 保存IP到配置文件
        /// </summary>
        /// <param name="ipLIst"></param>
        public override void SetIpToIniFile(List<IPModle> ipLIst)
        {
            // An empty list deletes only DefaultIpFile. AllIpFile is kept, so GetIpByIniFile still
            // returns the entries saved earlier.
            if (ipLIst == null || ipLIst.Count == 0)
            {
                File.Delete(DefaultIpFile);//删除缓存文件
                return;
            }
            // Deleted before rewriting, so the "DB Scale" section lists only the scales chosen in
            // this save.
            File.Delete(DefaultIpFile);//删除缓存文件
            Km_IniFile dest = new Km_IniFile(DefaultIpFile);
            Km_IniFile km_initFile = new Km_IniFile(AllIpFile);
            Km_IniFile km_iniFile = new Km_IniFile(Km_BalanceParm.IniFileName);
            string balanceType = BalanceType.Substring(0, BalanceType.IndexOf("*"));

            // Sections numbered above the new count stay in the file, but GetIpByIniFile stops at
            // THREADNUM and does not read them.
            km_initFile.WriteString("CONFIG", "THREADNUM", ipLIst.Count.ToString());//bcs100多线程计数器
            for (int i = 0; i < ipLIst.Count; i++)
            {
                IPModle ipModel = ipLIst[i];
                km_initFile.WriteString((i + 1).ToString(), "configs", ipModel.IsChoose);
                km_initFile.WriteString((i + 1).ToString(), "IP", ipModel.IPAddress);
                km_initFile.WriteString((i + 1).ToString(), "PORT", ipModel.Port);
                km_initFile.WriteString((i + 1).ToString(), "MEMO", ipModel.Memo);
                km_iniFile.WriteString(balanceType, ipModel.IPAddress + "SUP", ipModel.SupNo);
                km_iniFile.WriteString(balanceType, ipModel.IPAddress + "CLS", ipModel.ClassNo);
                km_iniFile.WriteString(balanceType, ipModel.IPAddress + "memo", ipModel.Memo);
                km_iniFile.WriteString(balanceType, ipModel.IPAddress + "DEPT", ipModel.DeptNo);
                if (ipModel.IsChoose == "1")
                {
                    // For example, a chosen third entry writes key "3" as its address, a comma,
                    // then the path of bcsplu3.txt in FileDir.
                    dest.WriteString("DB Scale", (i + 1).ToString(), ipModel.IPAddress + "," + Km_BalanceParm.FileDir + "\\bcsplu" + (i + 1).ToString() + ".txt");
                }
            }
        }

        /// <summary>
        /// 传秤到数衡BCS-100秤上
        /// </summary>
        public override int Balance_Trans(DataTable dt)
        {
            // Returns -1 before anything is exported if bcs100.exe is not in FileDir.
            if (!File.Exists(Km_BalanceParm.FileDir + "\\bcs100.exe") || !File.Exists(Km_BalanceParm.FileDir + "\\bcs100.exe"))
            {
                Messages = "[0901:数衡BCS-100]bcs100.exe或者 abapi.dll 不存在！";
                ErrCollention(Messages);
                return -1;
            }
            // Each export overwrites PLUFileName, so the copy must follow each export before the
            // next scale's export runs. i is the position in Km_BalanceParm.ListIPAddress, which
            // sets the number in the file name.
            for (int i = 0; i < Km_BalanceParm.ListIPAddress.Count; i++)
            {
                if (Km_BalanceParm.ListIPAddress[i].IsChoose == "1" && Km_BalanceParm.ListIPAddress[i].BalanceType == "0901:数衡BCS-100")
                {
                    Balance_Exp(dt, Km_BalanceParm.ListIPAddress[i]);
                    File.Copy(Km_BalanceParm.PLUFileName, Km_BalanceParm.FileDir + "\\bcsplu" + (i + 1).ToString() + ".txt", true);
                }
            }
            // The program is started once, after all the files are written, and 1 is returned
            // without checking its outcome.
            RunExeByProcess(Km_BalanceParm.FileDir + "\\bcs100.exe", "", "");
            return 1;
        }

        #region 格式化toSTR
        /// <summary>
        /// 格式化导出
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        public override bool Balance_Exp(DataTable dt, IPModle mode = null)
        {
            // Rows come from GetFilterRows for the given scale rather than from the whole table,
            // and no header line is written.
            DataRow[] dt1 = GetFilterRows(dt, mode);
            StringBuilder strbuf = new StringBuilder();//文件头部标题
            foreach (DataRow item in dt1)
            {
                if (item["auto_flag"].ToString() != "1")
                {
                    continue;
                }
                strbuf.Append(item["item_subno"]?.ToString() + ",");//商品编码
                strbuf.Append(item["item_subno"]?.ToString() + ",");//商品代码
                // Inverts the flag: weighing "1" becomes "0", and any other value becomes "1".
                strbuf.Append((item["weighing"].ToString() == "1" ? "0" : "1") + ",");//计重商品
                strbuf.Append(Km_ConverHelper.ToInt64(item["valid_days"].ToString()) + ",");//商品保质期
                strbuf.Append(Km_BalanceParm.FreshNo + ",");//标签机种
                string salePrice;
                if (item["spec_price"] == null || Km_ConverHelper.ToDecimal(item["spec_price"]) == 0 || Km_BalanceParm.SpecPrice != "1")
                {
                    // Prices are written in hundredths with no decimal point. For example, 12.5
                    // becomes "1250". The special price is used only under the same rule as in the
                    // SM-100 export.
                    salePrice = Math.Round(Km_ConverHelper.ToDecimal(item["sale_price"]) * 100, 2).ToString("#######0");
                }
                else
                {
                    salePrice = Math.Round(Km_ConverHelper.ToDecimal(item["spec_price"]) * 100, 2).ToString("#######0");
                }
                strbuf.Append(salePrice + ",");
                strbuf.Append(",,,");
                // ASCII commas in the name become full-width commas so the name stays one column,
                // followed by six empty columns.
                strbuf.Append(item["item_name"]?.ToString().Replace(",", "，") + ",,,,,,");
                strbuf.AppendLine();
            }
            Writefile(Km_BalanceParm.PLUFileName, strbuf.ToString());
            return true;
        }
        #endregion
    }
}
