/*
 * Sends items to Dibal scales through the DataSend export of Dibalscop.dll, passing scale and item
 * data as files in FileDir. Balance_Trans first requires that DLL, keeps the chosen IPs tagged
 * with this driver's type, and rewrites dibalscopScales.ini with one section for each IP that
 * answers PingIp. It then writes one comma-separated line for each auto_flag row to
 * dibalscopItems.txt and calls DataSend, which takes no arguments, so both files must be complete
 * beforehand. The text DataSend returns decides the outcome.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
namespace veltaren.TelvaTo
{
    public class Km_Dibao0703:VeltaRenlass
    {
        /// <summary>
        /// realIpFile is deleted and rebuilt on every transfer.
        /// </summary>
        private string realIpFile = Km_BalanceParm.FileDir + "\\dibalscopScales.ini";     private string realItemFile = Km_BalanceParm.FileDir + "\\dibalscopItems.txt";
        /// <summary>
        /// The text before '*' is the label Balance_Trans matches against each IPModle.BalanceType.
        /// </summary>
        public static string BalanceType = "0703:迪宝清风/劲风/L系列电子秤*Km_Dibao0703";

        [System.Runtime.InteropServices.DllImport("Dibalscop.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern string DataSend();

        public override void IniDefaultStr()
        {
            DefaultIpFile = Km_BalanceParm.FileDir + "\\DiBao0703.ini";
            AllIpFile = "";
            DefaultPlu = "";
            DefaultMemo = "迪宝动态库传称，通过文件方式传称";
            DefaultNotes = "";
        }

        public override int Balance_Trans(DataTable dt)
        {
            var dibaoLib = Km_BalanceParm.FileDir + "\\Dibalscop.dll";
            if (!File.Exists(dibaoLib))
            {
                Messages = "缺失传秤关键文件 " + dibaoLib;
                ErrCollention(Messages);
                return -1;
            }
            // Keeps only entries with IsChoose "1" and exactly this type label; an empty result
            // returns -1 before any file is touched.
            var selectedIpList = Km_BalanceParm.ListIPAddress.Where(p => p.IsChoose == "1" && p.BalanceType == "0703:迪宝清风/劲风/L系列电子秤").ToList();
            if (selectedIpList == null || selectedIpList.Count == 0)
            {
                Messages = "未选择传秤IP信息!";
                ErrCollention(Messages);
                return -1;
            }
            // Deleting first stops sections from an earlier run with more scales from staying in
            // the file.
            if (File.Exists(realIpFile))
            {
                File.Delete(realIpFile);
            }
            Km_IniFile rw = new Km_IniFile(realIpFile);      
            int scaleNo=1;
            // Section names and MasterAddress come from scaleNo, which rises only for reachable
            // IPs; with three chosen IPs and the second unreachable, the sections are scale01 and
            // scale02. RxPort comes from each entry's Port, and the other keys are fixed.
            foreach (var ipInfo in selectedIpList)
            {
                if (!PingIp(ipInfo.IPAddress))
                {
                    Messages = "0703迪宝秤:IP[" + ipInfo.IPAddress + "]连接失败!";
                    ErrCollention(Messages);
                    continue;
                }

                var section = "scale"+scaleNo.ToString("00");
                rw.WriteString(section, "MasterAddress", scaleNo.ToString("00"));
                rw.WriteString(section, "IpAddress", ipInfo.IPAddress);
                rw.WriteString(section, "RxPort", ipInfo.Port);
                rw.WriteString(section, "TxPort", "3002");
                rw.WriteString(section, "Model", "GAMMA500");
                rw.WriteString(section, "Display", "GRAPHIC");
                rw.WriteString(section, "Sections", "0");
                rw.WriteString(section, "Group", "0");
                rw.WriteString(section, "LogsPath", "");
                scaleNo++;
            }

            // scaleNo stays 1 when no scale was reachable, so nothing is sent.
            if (scaleNo == 1) return -1;
            // CONFIG/scales records how many sections were written.
            rw.WriteString("CONFIG", "scales", (scaleNo - 1).ToString());
            var finalItemFile = Km_BalanceParm.FileDir + "\\dibalscopItems.txt";
            long row = 0;
            StringBuilder str = new StringBuilder();

            foreach (DataRow dataRow in dt.Rows)
            {
                if (dataRow["auto_flag"].ToString() != "1") continue;
                #region 拼接数据文件
                row++;         
                // item_subno is parsed as a number, so leading zeros are dropped: "42" is written
                // as "000042" in the first field and "042" in the second, while 12345 gives
                // "12345" in both.
                Int64 itemNo = Km_ConverHelper.ToInt64(dataRow["item_subno"].ToString().PadLeft(6, '0'));
                string fulldesc;
                string sale_price;
                if(Km_BalanceParm.FullName=="1")
                {
                    fulldesc = dataRow["item_name"].ToString();
                }
                else
                {
                    fulldesc = dataRow["item_subname"].ToString();                  
                }
                // The description is capped at 36 characters.
                if (fulldesc.Length > 36)
                {
                    fulldesc = fulldesc.Substring(0, 36);
                }
                // The special price applies only when it is non-zero and SpecPrice is "1"; two
                // decimals are kept, e.g. 8.5 gives "8.50".
                if (dataRow["spec_price"] == null || Km_ConverHelper.ToDecimal(dataRow["spec_price"]) == 0 || Km_BalanceParm.SpecPrice != "1")
                {
                    sale_price = Math.Round(Km_ConverHelper.ToDecimal(dataRow["sale_price"]), 2).ToString("#######0.00");
                }
                else
                {
                    sale_price = Math.Round(Km_ConverHelper.ToDecimal(dataRow["spec_price"]), 2).ToString("#######0.00");
                }
                string teFlag;
                if(Km_BalanceParm.Export18== "1")
                {
                    teFlag = Km_BalanceParm.FreshNo + dataRow["item_subno"].ToString();
                }
                else
                {
                    teFlag = Km_BalanceParm.FreshNo;
                }               
                string barcode = dataRow["partno"].ToString();            
                string discount = "0";                      
                string ingredientId = dataRow["id"].ToString();
                if (ingredientId.Length > 9)
                {
                    ingredientId = ingredientId.Substring(0, 9);
                }
                string unit = dataRow["unit_no"].ToString();
                // Unit names map to a code, ignoring case: kg, 千克 and 公斤 give 0, g and 克 give 3, 斤
                // gives 1, and anything else gives 0.
                switch (unit.ToLower())
                {
                    case "kg":
                    case "千克":
                    case "公斤":
                        unit = "0";
                        break;
                    case "g":
                    case "克":
                        unit = "3";
                        break;
                    case "斤":
                        unit = "1";
                        break;
                    default:
                        unit = "0";
                        break;
                }
                // Field order: six-digit item number, three-digit item number, price, name, 0 for
                // weighed items or 1 otherwise, barcode, expiry date, discount 0, id (first 9
                // characters) and unit code; every field, the last included, is followed by a
                // comma.
                str.Append(itemNo.ToString("000000") + ",");
                str.Append(itemNo.ToString("000") + ",");
                str.Append(sale_price + ",");
                str.Append(fulldesc + ",");
                str.Append((dataRow["weighing"].ToString() == "1" ? "0" : "1") + ",");
                str.Append(barcode + ",");
                Int64 validDays = Km_ConverHelper.ToInt64(dataRow["valid_days"]);
                string validDate = "0";
                // valid_days above 0 gives today plus that many days as dd/MM/yyyy; 0 or less
                // writes "0".
                if (validDays > 0)
                {
                    var nowdate = DateTime.Now;
                    nowdate = nowdate.AddDays(validDays);
                    validDate = nowdate.ToString("dd-MM-yyyy").Replace("-", "/");
                }
                str.Append(validDate + ",");
                str.Append(discount + ",");                
                str.Append(ingredientId + ",");
                str.Append(unit + ",");
                str.Append("\r\n");
                #endregion 拼接数据文件
            }
            // The items file must be written before DataSend runs, since the call carries no data
            // itself.
            WritefileUnicode(finalItemFile, str.ToString(), null);
            var result = DataSend();
            // An empty result or "OK" in any case counts as success; "No commL.dll" gets its own
            // message, and any other text is placed in the failure message. Every outcome is
            // reported through ErrCollention.
            if (result == "" || result.ToUpper() == "OK")
            {
                Messages = "传输完成！";
                ErrCollention(Messages);
                return 1;
            }

            if (result == "No commL.dll")
            {
                Messages = "0703迪宝秤:缺少No commL.dll库!";
                ErrCollention(Messages);
                return -1;
            }
            Messages = $"0703迪宝秤IP:{result}传称失败!";
            ErrCollention(Messages);
            return -1;

        }
    }
}
