/*
 * Sends item rows to a networked scale by driving an external transfer program. Balance_Trans
 * checks that the program and its library exist in Km_BalanceParm.FileDir and that at least one IP
 * is selected for this balance type. It then calls SetIpInfo to write the program's ini file and
 * Balance_Exp to write the tab-separated item file the ini points to. Only after both files are
 * written does it launch the program, so the program reads fresh settings and data.
 */
using Km_ProxyBalance;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace veltaren.TelvaTo
{
    public class Km_Ys1001 : VeltaRenlass
    {
        /// <summary>
        /// 1001:友声TM(JB)
        /// </summary>
        public static string BalanceType = "1001:友声TM(JB)"+"*Km_Ys1001";
        /// <summary>
        /// These three file names are resolved against Km_BalanceParm.FileDir each time they are
        /// used.
        /// </summary>
        string inipath = "JHScale.ini";
        string exepath = "JHScale_Win.exe";
        string dllpath = "JHScale.dll";

        /// <summary>
        /// Returns -1 when a file is missing, no IP is chosen or anything throws, with the reason
        /// in Messages; otherwise it returns RunExeByProcess's result.
        /// </summary>
        public override int Balance_Trans(DataTable dt)
        {
            try
            {
                if (!File.Exists(Path.Combine(Km_BalanceParm.FileDir, exepath)))
                {
                    Messages = $"1001:友声TM(JB) 传秤文件缺失{exepath},请检查";
                    ErrCollention(Messages);
                    return -1;
                }

                if (!File.Exists(Path.Combine(Km_BalanceParm.FileDir, dllpath)))
                {
                    Messages = $"1001:友声TM(JB) 传秤文件缺失{dllpath},请检查";
                    ErrCollention(Messages);
                    return -1;
                }
                // Only entries marked IsChoose == "1" whose BalanceType equals the exact type text
                // are used.
                var ip = Km_BalanceParm.ListIPAddress.Where(p => p.IsChoose == "1" && p.BalanceType == "1001:友声TM(JB)").ToList();
                if (ip == null || ip.Count == 0)
                {
                    Messages = "1001:友声TM(JB) 未选择传秤IP信息";
                    ErrCollention(Messages);
                    return -1;
                }

                // The ini must be written before the program starts, because it names the files
                // and device the program uses.
                SetIpInfo(ip);
                this.Balance_Exp(dt);
                return RunExeByProcess(Path.Combine(Km_BalanceParm.FileDir, exepath), "", "", true, false);
            }
            catch (Exception ex)
            {
                Messages = "传输异常：" + ex.Message;
                ErrCollention(Messages);
                return -1;
            }
        }

        /// <summary>
        /// 设置IP地址
        /// </summary>
        /// <param name="ListIPAddress"></param>
        private void SetIpInfo(List<IPModle> ListIPAddress)
        {
            string ip = "";

            foreach (var item in ListIPAddress)
                ip += "@" + item.IPAddress;

            string path = Path.Combine(Km_BalanceParm.FileDir, inipath);
            StringBuilder sb = new StringBuilder();
            // The TxFile name must match the file Balance_Exp copies into FileDir, or the program
            // will not find the item data.
            sb.AppendLine("TxFile=JHScaleT.txt");
            sb.AppendLine("RxFile=JHScaleR.txt");
            sb.AppendLine("ResultFile=JHScaleE.txt");
            // Keep this field layout in step with the tab-separated columns that Balance_Exp
            // writes for each row.
            sb.AppendLine("TxFormat=FILE_PLU#S#DPLU#S#@Number#S#@ItemCode#S#@Index#S#@Name#S#f0.2#@Price#S#@Unit#S#f1#@PS_ShelfDate#S#f1#@PC_ShelfDate");
            sb.AppendLine("RxFormat=");
            sb.AppendLine("UDPSearch=5000");
            sb.AppendLine("TCPList=");
            sb.AppendLine("TCPDevice=" + ListIPAddress[0].IPAddress);
            sb.AppendLine("ASKCMD=");
            sb.AppendLine("AutoClose=1");
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            StreamWriter sw = new StreamWriter(new FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite));

            sw.Write(sb.ToString());
            sw.Flush();
            sw.Close();

        }


        /// <summary>
        /// 初始默认的配置
        /// </summary>
        public override void IniDefaultStr()
        {
            // These defaults describe the setup; Balance_Trans writes its own ini name, not
            // DefaultIpFile.
            DefaultIpFile = Path.Combine(Km_BalanceParm.FileDir, "1001YS.ini");
            DefaultPlu = Path.Combine(Km_BalanceParm.FileDir, "plu.txt");
            DefaultMemo = $"本款秤支持直接传秤，配置文件" + DefaultIpFile;
            DefaultNotes = "后台新增友声TM(JB)直接传秤功能，支持TM系列和JB系列";
            ShowIniFile = false;  //不显示ini文件设置
        }

        /// <summary>
        /// Datable 导出为传秤文件
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public override bool Balance_Exp(DataTable dt, IPModle mode=null)
        {
            StringBuilder stringBuilder = new StringBuilder();

            foreach (DataRow drow in dt.Rows)
            {
                stringBuilder.Append("PLU" + "\t");                     //记录类型：PLU——记录数据为商品信息
                // item_subno fills both the number and code columns, followed by an empty column.
                stringBuilder.Append(drow["item_subno"].ToString() + "\t");                  //编号
                stringBuilder.Append(drow["item_subno"].ToString() + "\t");                  //商品代码
                stringBuilder.Append("\t");
                if (Km_BalanceParm.FullName == "1")
                {
                    stringBuilder.Append(drow["item_name"].ToString() + "\t");  //商品名称
                }
                else
                {
                    stringBuilder.Append(drow["item_subname"].ToString()+ "\t");//商品名称
                }
                string price = "";
                // The special price is used only when the SpecPrice switch is "1" and spec_price
                // is non-zero; otherwise sale_price is used. For example, a sale_price of 5.678 is
                // written as "5.68", and 12.3 stays "12.3".
                if (drow["spec_price"] == null || Km_ConverHelper.ToDecimal(drow["spec_price"]) == 0 || Km_BalanceParm.SpecPrice !="1") //特价扫描为空或0或者开关配置不取特价
                {
                    price = Math.Round(Km_ConverHelper.ToDecimal(drow["sale_price"]), 2).ToString();   //继续取售价
                }
                else
                {
                    price = Math.Round(Km_ConverHelper.ToDecimal(drow["spec_price"]), 2).ToString();  //否则取特价
                }
                stringBuilder.Append(price + "\t");//单价
                // A weighing value of "1" marks the item as sold by weight (1); any other value
                // marks it as sold by piece (2).
                if (drow["weighing"].ToString() == "1")
                    stringBuilder.Append("1" + "\t"); //计重
                else
                    stringBuilder.Append("2" + "\t"); //计件

                stringBuilder.Append("1" + "\t");
                stringBuilder.Append(drow["valid_days"].ToString() + "\t"); //保质期

                stringBuilder.Append("0," + drow["valid_days"] + "\t"); //0+,保质期
                // The component text is added only when that column exists, with no tab before the
                // line end.
                if (dt.Columns.Contains("item_component"))
                {
                    if (string.IsNullOrEmpty(drow["item_component"].ToString()))
                    {
                        stringBuilder.Append("");
                    }
                    else
                    {
                        stringBuilder.Append(drow["item_component"].ToString());
                    }
                }
                stringBuilder.Append("\r\n");
            }
            //写文件
            Writefile(Km_BalanceParm.PLUFileName, stringBuilder.ToString(), null);
            // The overwrite copy refreshes the TxFile named in the ini on every transfer.
            File.Copy(Km_BalanceParm.PLUFileName, Km_BalanceParm.FileDir + "\\JHScaleT.txt", true);
            return true;
        }



    }

}
