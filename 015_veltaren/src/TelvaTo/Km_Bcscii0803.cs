/*
 * Sends product data to a scale by writing a comma-separated PLU file into the SxCOM2010 folder
 * and starting the bc.exe program there; the transfer uses no address list. Balance_Trans writes
 * rows flagged for transfer with prices scaled by 100. Balance_Exp writes ItemtoStr lines to
 * PLUFileName, or writes one file per supplier when a supplier split is requested and confirmed.
 * ItemtoStr builds the export line from row values, fixed placeholder columns and names cut to
 * fixed lengths.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using veltaren.Model;

namespace veltaren.TelvaTo
{
    /// <summary>
    /// Scale driver identified by BalanceType. Both transfer and export rely on the file helpers of
    /// VeltaRenlass.
    /// </summary>
    public class Km_Bcscii0803 : VeltaRenlass
    {
        public static string BalanceType = "0803:碧彩(2010版)*Km_Bcscii0803";

        /// <summary>
        /// ShowIniFile is set to true. The memo points the user to IP_Address.txt, but nothing in
        /// this class reads that file.
        /// </summary>
        public override void IniDefaultStr()
        {
            DefaultIpFile = "";
            DefaultPlu = "";
            DefaultMemo = "本款秤支持直接传秤，支持多线程多称传输。在IP_Address.txt里面设置正确的IP地址即可传输。";
            DefaultNotes = "如：1，192.168.1.1    1，192.168.1.2 ...  每个ip用回车符分开，即每个ip写一行。";
            ShowIniFile = true;
        }

        #region 直接传
        public override int Balance_Trans(DataTable dt)
        {
            string dir = Km_BalanceParm.FileDir + "\\SxCOM2010";
            try
            {
                // CreateDirectory creates the folder if it is missing and returns it. Any
                // exception raised here is ignored and the transfer continues.
                DirectoryInfo d = Directory.CreateDirectory(dir);
                if (!d.Exists)
                {
                    this.Messages = "请先将接口文件拷贝到安装目录的SxCOM2010下！";
                    this.ErrCollention(this.Messages);
                    return -1;
                }
            }
            catch { }
            #region 1.建立或修改要传送之秤的数据PLU档
            //注意：请先修改PLU档，检查之前秤传送时是否有报错信息！
            StringBuilder strplu = new StringBuilder();
            foreach (DataRow item in dt.Rows)
            {
                // Rows need auto_flag "1" and a non-blank item_no; item_subno is not used in this
                // format.
                if (item["auto_flag"].ToString() != "1" || string.IsNullOrWhiteSpace(item["item_no"].ToString()))
                {
                    continue;
                }
                strplu.Append((item["weighing"].ToString() == "1" ? "0" : "1") + ",");//称重品或称量品
                string strprc = "";
                if (item["spec_price"] == null || Km_ConverHelper.ToDecimal(item["spec_price"]) == 0 || Km_BalanceParm.SpecPrice != "1")
                {
                    // The price is rounded to two decimals, with midpoints going to even, then
                    // multiplied by 100. The decimal keeps its scale, so 12.34 is written as
                    // "1234.00".
                    strprc = (Math.Round(Km_ConverHelper.ToDecimal(item["sale_price"]), 2) * 100).ToString();
                }
                else
                {
                    strprc = (Math.Round(Km_ConverHelper.ToDecimal(item["spec_price"]), 2) * 100).ToString();
                }
                strplu.Append(strprc + ",");//单价
                strplu.Append("00" + ",");
                strplu.Append(item["item_no"].ToString() + ",");//0~200416;商品编码(品号)
                // Valid days go through ToInt64, so a value such as "007" is written as 7.
                strplu.Append(Km_ConverHelper.ToInt64(item["valid_days"]).ToString() + ",");//保存天数
                strplu.Append(item["item_name"].ToString() + ",");//商品名称
                strplu.Append("\r" + "\n");
            }
            VeltaRenlass.Writefile(Km_BalanceParm.FileDir + "\\SxCOM2010\\BC\\PLU.TXT", strplu.ToString());
            #endregion

            #region 2.执行SxCOM2010程序，通过通讯传送至秤端
            // Returns 1 after handing the program to RunExeByProcess. No result from the scale is
            // read here.
            VeltaRenlass.RunExeByProcess(Km_BalanceParm.FileDir + "\\SxCOM2010\\bc.exe");
            #endregion
            return 1;
        }

        #endregion

        #region 导出文件
        /// <summary>
        /// With FileBySup set to "1", the user is asked first unless AutoTrans or DWT_Trans is "1"
        /// (their answer is not used then); a split by supplier happens only if they confirm and
        /// the AutoTrans/DWT_Trans/GD_Trans flags allow it. Otherwise one file is written to
        /// PLUFileName.
        /// </summary>
        public override bool Balance_Exp(DataTable dt, IPModle mode = null)
        {
            StringBuilder sb = new StringBuilder();
            if (Km_BalanceParm.FileBySup == "1")
            {
                DialogResult dr = (Km_BalanceParm.AutoTrans != "1" && Km_BalanceParm.DWT_Trans != "1") ? MessageBox.Show("直传秤不应按供应商分文件，是否强制分文件？", "提示信息", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) : DialogResult.Cancel;
                // Splitting also requires DWT_Trans to be exactly "0" and GD_Trans to be anything
                // other than "0". Every other combination writes a single file with all rows.
                if (Km_BalanceParm.AutoTrans != "1" && Km_BalanceParm.DWT_Trans == "0" && Km_BalanceParm.GD_Trans != "0" && dr == DialogResult.OK)
                {
                    string sup_no = "";
                    string sup_no_N = "";
                    string fileName = "";
                    // The base name is the part before the dot, for example "PLU1.TXT" gives
                    // "PLU1". PLUFileName must contain a dot, or Substring throws.
                    string p = Km_BalanceParm.PLUFileName.Substring(0, Km_BalanceParm.PLUFileName.LastIndexOf("."));
                    // s is the extension including its dot, for example ".TXT". Supplier files are
                    // named p + sup_no + s, so PLU1.TXT with supplier 007 gives PLU1007.TXT.
                    string s = Km_BalanceParm.PLUFileName.Substring(Km_BalanceParm.PLUFileName.LastIndexOf("."), Km_BalanceParm.PLUFileName.Length - Km_BalanceParm.PLUFileName.LastIndexOf("."));
                    int sup_cnt = 1;

                    // Only auto_flag '1' rows are selected, sorted by supplier and then
                    // item_subno, so each supplier's rows are contiguous. The single-file branches
                    // below take every row regardless of auto_flag.
                    DataRow[] drs = dt.Select("auto_flag='1'", "sup_no, item_subno");
                    foreach (DataRow item in drs)
                    {
                        sup_no = item["sup_no"].ToString();
                        // A file is written when the supplier changes and rows are pending.
                        // sup_cnt starts at 1 to count the last file, which is written after the
                        // loop.
                        if (sup_no != sup_no_N && sb.Length > 0)
                        {
                            fileName = p + sup_no_N + s;
                            VeltaRenlass.Writefile(fileName, sb.ToString());
                            sb = new StringBuilder();
                            sup_cnt++;
                        }
                        sup_no_N = sup_no;
                        sb.AppendLine(ItemtoStr(item));
                    }
                    // Writes the last supplier's rows. With no matching rows, an empty file named
                    // p + s is still written.
                    fileName = p + sup_no_N + s;
                    VeltaRenlass.Writefile(fileName, sb.ToString());
                    Messages = "已经成功导出商品文件到" + p + "[" + sup_cnt + "个供应商]" + s + "文件";
                    ErrCollention(Messages);
                }
                else
                {
                    foreach (DataRow item in dt.Rows)
                    {
                        sb.AppendLine(ItemtoStr(item));
                    }
                    VeltaRenlass.Writefile(Km_BalanceParm.PLUFileName, sb.ToString());
                }
            }
            else
            {
                foreach (DataRow item in dt.Rows)
                {
                    sb.AppendLine(ItemtoStr(item));
                }
                VeltaRenlass.Writefile(Km_BalanceParm.PLUFileName, sb.ToString());
            }
            return true;
        }

        /// <summary>
        /// Builds one export line: id, item_subno, price, valid days, tare, weighing flag, two
        /// label flags and two names, separated by constant placeholder columns. Every field,
        /// including the last, is followed by a comma.
        /// </summary>
        public string ItemtoStr(DataRow item)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(item["id"].ToString() + ",");//品号
            sb.Append(item["item_subno"].ToString() + ",");//PLU
            sb.Append("0" + ",");//0~20CH;保存天数属(2)秤专用的部门号

            string strprc = "";
            // Rounded to two decimals but not scaled, unlike the transfer file, so 12.34 stays
            // "12.34".
            if (item["spec_price"] == null || Km_ConverHelper.ToDecimal(item["spec_price"]) == 0 || Km_BalanceParm.SpecPrice != "1")
            {
                strprc = Math.Round(Km_ConverHelper.ToDecimal(item["sale_price"]), 2).ToString();
            }
            else
            {
                strprc = Math.Round(Km_ConverHelper.ToDecimal(item["spec_price"]), 2).ToString();
            }
            sb.Append(strprc + ",");//单价
            sb.Append("0" + ",");//0~20D9;目标特殊作业
            sb.Append("0" + ",");//0~20DA;目标餐厅
            sb.Append("0" + ",");//条码信息
            sb.Append(item["valid_days"].ToString() + ",");//保存天数
            sb.Append("0" + ",");//0~2107;平均重量
            // Tare is written with at least one integer digit and three decimals, so 0.05 becomes
            // "0.050". An empty value is written as "0".
            if (item["tare"].ToString() != "")
            {
                sb.Append(Km_ConverHelper.ToDecimal(item["tare"]).ToString("#0.000") + ",");
            }
            else
            {
                sb.Append("0" + ",");
            }
            if (item["weighing"].ToString() == "1")
            {
                sb.Append("0" + ",");//称重品或称量品
            }
            else
            {
                sb.Append("1" + ",");
            }
            // When BalancePrc is "1", both flag columns are set to 1; otherwise both are 0.
            if (Km_BalanceParm.BalancePrc == "1")
            {
                sb.Append("1" + ",");//电子价签连动/电子价签运行FLAG
                sb.Append("1" + ",");//品号信息
            }
            else
            {
                sb.Append("0" + ",");//电子价签连动/电子价签运行FLAG
                sb.Append("0" + ",");//品号信息
            }
            string itemname;
            if (Km_BalanceParm.FullName == "1")
            {
                itemname = item["item_name"].ToString();
            }
            else
            {
                itemname = item["item_subname"].ToString();
            }
            // The display name is capped at 36 characters and the short name, which always comes
            // from item_subname, at 20. Lengths count UTF-16 characters, so each Chinese character
            // counts as one.
            if (itemname.Length > 36)
            {
                itemname = itemname.Substring(0, 36);
            }
            sb.Append(itemname + ",");//0~2121;商品名称
            string itemok = item["item_subname"].ToString();
            if (itemok.Length > 20)
            {
                itemok = itemok.Substring(0, 20);
            }
            sb.Append(itemok + ",");//0~2147;OK品名
            return sb.ToString();
        }
        #endregion
    }
}
