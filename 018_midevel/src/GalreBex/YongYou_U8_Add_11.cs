/*
 * Writes vouchers from the grid as a comma-separated text file for 用友U8+V11.0 import. Export
 * copies the grid into a DataTable and calls Interface_File_u8_add_11, which builds a
 * title-and-caption line and then one line per input entry. Each entry line is a long run of
 * positional fields filled from the entry, from MideVelParm and from fixed values. Customer,
 * supplier and project codes come only from the first auxiliary slot, matched against type codes
 * looked up through MideVelDao. Entries whose summary contains "批准后" are left out. The text is
 * written with Encoding.Default to a path built from MideVelParm, replacing any existing file.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Windows.Forms;
using System.IO;

namespace midevel.GalreBex
{
    public class YongYou_U8_Add_11 : GalbeDorlass
    {
        /// <summary>
        /// Display name and class name joined by an asterisk.
        /// </summary>
        public static string FinanceType = "用友U8+V11.0" + "*" + "YongYou_U8_Add_11";

        /// <summary>
        /// Returns true in every case. Success or failure is reported to the user only by message
        /// box.
        /// </summary>
        public override Boolean Export(DataGridView dgv)
        {
            Interface_File_u8_add_11(GetDgvToTable(dgv));
            return true;
        }

        public void Interface_File_u8_add_11(DataTable dt)
        {
            // Holds the whole file. Each entry line is preceded by "\r\n", so the text never ends
            // with a line break of its own.
            StringBuilder Result = new StringBuilder();
            string GlText, headnum;

            // Title fields: two fixed values, the SubBranch, a fixed name and the current year
            // from the system clock, each quoted and separated by commas.
            Result.Append("\"凭证输出\",");
            Result.Append("\"V800\",");
            Result.Append("\"" + MideVelParm.SubBranch + "\"");
            Result.Append(",");
            Result.Append("\"" + "示例软件有限公司\",");
            Result.Append("\"" + DateTime.Now.ToString("yyyy") + "\",");

            // Some caption cells join two F-numbers into one quoted cell. For example, "F1日期" and
            // "F2类别" become the single cell "F1日期F2类别", so caption cells do not line up one-to-one
            // with F-numbers.
            Result.Append("\"" + "F1日期" + "F2类别\",");
            Result.Append("\"" + "F3凭证号" + "F4附单据数\",");
            Result.Append("\"" + "F5摘要" + "F6科目编码\",");
            Result.Append("\"" + "F7借方" + "F8贷方\",");
            Result.Append("\"" + "F9数量" + "F10外币" + "\",");
            Result.Append("\"" + "F11汇率" + "\",");
            Result.Append("\"" + "F12制单人" + "\",");
            Result.Append("\"" + "F13结算方式" + "\",");
            Result.Append("\"" + "F14票号" + "\",");
            Result.Append("\"" + "F15发生日期" + "\",");
            Result.Append("\"" + "F16部门编码" + "\",");

            Result.Append("\"" + "F17个人编码" + "\",");
            Result.Append("\"" + "F18客户编码" + "\",");
            Result.Append("\"" + "F19供应商编码" + "\",");
            Result.Append("\"" + "F20业务员" + "\",");
            Result.Append("\"" + "F21项目编码" + "\",");
            Result.Append("\"" + "F22自定义项1" + "\",");
            Result.Append("\"" + "F23自定义项2" + "\",");
            Result.Append("\"" + "F24自由项1" + "\",");
            Result.Append("\"" + "F25自由项2" + "\",");
            Result.Append("\"" + "F26自由项3" + "\",");

            Result.Append("\"" + "F27自由项4" + "\",");
            Result.Append("\"" + "F28自由项5" + "\",");
            Result.Append("\"" + "F29自由项6" + "\",");
            Result.Append("\"" + "F30自由项7" + "\",");

            Result.Append("\"" + "F31自由项8" + "\",");
            Result.Append("\"" + "F32自由项9" + "\",");
            Result.Append("\"" + "F33自由项10" + "\",");
            Result.Append("\"" + "F34外部系统标识" + "\",");

            Result.Append("\"" + "F35业务类型" + "\",");
            Result.Append("\"" + "F36单据类型" + "\",");
            Result.Append("\"" + "F37单据日期" + "\",");
            Result.Append("\"" + "F38单据号" + "\",");
            Result.Append("\"" + "F39凭证是否可改" + "\",");

            Result.Append("\"" + "F40分录是否可增删" + "\",");
            Result.Append("\"" + "F41合计金额是否保值" + "\",");
            Result.Append("\"" + "F42数值是否可改" + "\",");
            Result.Append("\"" + "F43科目是否可改" + "\",");

            Result.Append("\"" + "F44受控科目" + "\",");
            Result.Append("\"" + "F45往来是否可改" + "\",");
            Result.Append("\"" + "F46部门是否可改" + "\",");
            Result.Append("\"" + "F47项目是否可改" + "\",");

            Result.Append("\"" + "F48往来项是否必输" + "\",");
            Result.Append("\"" + "F49账套号" + "\",");
            Result.Append("\"" + "F50核算单位" + "\",");
            Result.Append("\"" + "F51会计年度" + "\",");

            Result.Append("\"" + "F52会计期间" + "\",");
            Result.Append("\"" + "F53类别顺序号" + "\",");
            Result.Append("\"" + "F54凭证号" + "\",");
            Result.Append("\"" + "F55审核人" + "\",");

            Result.Append("\"" + "F56记账人" + "\",");
            Result.Append("\"" + "F57是否记账" + "\",");
            Result.Append("\"" + "F58出纳人" + "\",");
            Result.Append("\"" + "F59行号" + "\",");

            Result.Append("\"" + "F60外币名称" + "\",");
            Result.Append("\"" + "F61单价" + "\",");
            Result.Append("\"" + "F62科目名称" + "\",");
            Result.Append("\"" + "F63部门名称" + "\",");

            Result.Append("\"" + "F64个人名称" + "\",");
            Result.Append("\"" + "F65客户简称" + "\",");
            Result.Append("\"" + "F66供应商简称" + "\",");
            Result.Append("\"" + "F67项目名称" + "\",");

            Result.Append("\"" + "F68项目大类编码" + "\",");
            Result.Append("\"" + "F69项目大类名称" + "\",");
            Result.Append("\"" + "F70对方科目" + "\",");
            Result.Append("\"" + "F71银行两清标志" + "\",");

            Result.Append("\"" + "F72往来两清标志" + "\",");
            Result.Append("\"" + "F73银行核销标志" + "\",");
            Result.Append("\"" + "F74外部系统名称" + "\",");
            Result.Append("\"" + "F75外部账套号" + "\",");

            Result.Append("\"" + "F76外部会计年度" + "\",");
            Result.Append("\"" + "F77外部会计期间" + "\",");
            Result.Append("\"" + "F78外部制单日期" + "\",");
            Result.Append("\"" + "F79外部系统版本" + "\",");

            Result.Append("\"" + "F80凭证标识" + "\",");
            Result.Append("\"" + "F81分录自动编号" + "\",");
            Result.Append("\"" + "F82唯一标识" + "\",");
            Result.Append("\"" + "F83主管签字" + "\",");

            Result.Append("\"" + "F84自由项11" + "\",");
            Result.Append("\"" + "F85自由项12" + "\",");
            Result.Append("\"" + "F86自由项13" + "\",");
            Result.Append("\"" + "F87自由项14" + "\",");
            Result.Append("\"" + "F88自由项15" + "\",");
            Result.Append("\"" + "F89自由项16" + "\",");

            // The last caption has no trailing comma, which ends the header line.
            Result.Append("\"F90审核日期：\"");

            // With no input rows, only the header line is written. The file is still created and
            // reported as successful.
            if (dt.Rows.Count > 0)
            {

                #region  引入辅助核算项目大类
                string customeproj = "";//客商辅助类型编码
                string provendorproj = "";//客户辅助类型编码
                string projproj = "";//项目辅助类型编码
                string fee = "";//是否固定导支出项目excel实际成本

                string sql = "";

                //查询项目大类信息
                DataTable dt_projecttype = MideVelDao.GetProjectTypeList(ref sql);
                //客商辅助类型编码
                DataRow[] drr = dt_projecttype.Select("ProType_id = '01'");
                // The first match is used, and the code stays "" if none exists. The slot
                // comparisons below do not test for an empty code, so a blank fclsname1 equals an
                // empty code.
                if (drr.ToList().Count > 0)
                {
                    customeproj = drr[0]["protype_voucher"].ToString().Trim();

                }
                //客户辅助类型编码
                drr = dt_projecttype.Select("ProType_id = '02'");
                if (drr.ToList().Count > 0)
                {
                    provendorproj = drr[0]["protype_voucher"].ToString().Trim();

                }
                drr = dt_projecttype.Select("ProType_id = '03'");
                if (drr.ToList().Count > 0)
                {
                    projproj = drr[0]["protype_voucher"].ToString().Trim();

                }
                drr = dt_projecttype.Select("ProType_id = '04'");
                if (drr.ToList().Count > 0)
                {
                    fee = drr[0]["protype_voucher"].ToString().Trim();

                }
                #endregion 引入辅助核算项目大类

                // i gives the line numbers written later. Every input row takes a number,
                // including rows later left out by the "批准后" filter.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    GlText = "";
                    headnum = "";


                    // The same MideVelParm.VoucherDate starts every entry line.
                    GlText = GlText + MideVelParm.VoucherDate + ",";


                    GlText = GlText + dt.Rows[i]["fgroup"].ToString() + ",";

                    // Pads the voucher number to four digits by prefixing zeros and keeping the
                    // last four characters. For example, "7" becomes "00007" and then "0007",
                    // "12345" becomes "2345", and an empty fnum gives "0000".
                    headnum = "0000" + dt.Rows[i]["fnum"].ToString();
                    GlText = GlText + headnum.Substring(headnum.Length - 4) + ",";


                    GlText = GlText + dt.Rows[i]["fattchment"].ToString() + ",";

                    GlText = GlText + "\"" + dt.Rows[i]["fexp"].ToString() + "\",";

                    GlText = GlText + dt.Rows[i]["facctid"].ToString().Trim() + ",";

                    // Debit and credit are written in the value's default string form. Zero
                    // amounts are written as they are.
                    GlText = GlText + dt.Rows[i]["fdebit"].ToString() + ",";

                    GlText = GlText + dt.Rows[i]["fcredit"].ToString() + ",";

                    // Three fixed ".00" fields come between the credit amount and the preparer.
                    GlText = GlText + ".00,";

                    GlText = GlText + ".00,";

                    GlText = GlText + ".00,";


                    GlText = GlText + dt.Rows[i]["fprepare"].ToString() + ",";
                    GlText = GlText + ",";
                    GlText = GlText + ",";

                    // fdate is parsed with Convert.ToDateTime and written quoted as yyyy-MM-dd. A
                    // value that cannot be parsed throws and ends the export.
                    GlText = GlText + "\"" + System.Convert.ToDateTime(dt.Rows[i]["fdate"]).ToString("yyyy-MM-dd") + "\",";


                    // Only slot 1 is checked. A project code stored in fclsname2 or fclsname3 is
                    // not exported here.
                    if (dt.Rows[i]["fclsname1"].ToString().Trim() == projproj)
                    {
                        headnum = dt.Rows[i]["fobjid1"].ToString().Trim();
                    }
                    else
                    {
                        headnum = "";
                    }

                    GlText = GlText + "\"" + headnum + "\",";
                    GlText = GlText + ",";
                    // The customer code is written only for sheet types containing SO, RI or PS.
                    // Contains also accepts longer types, so "XSO" counts as well.
                    if (dt.Rows[i]["fclsname1"].ToString().Trim() == customeproj)
                    {
                        if (MideVelParm.SheetType.Contains("SO") || MideVelParm.SheetType.Contains("RI") || MideVelParm.SheetType.Contains("PS"))
                        {
                            headnum = dt.Rows[i]["fobjid1"].ToString().Trim();
                        }

                        else
                        {
                            headnum = "";
                        }
                    }
                    else
                    {
                        headnum = "";
                    }
                    GlText = GlText + "\"" + headnum + "\",";

                    // The supplier code is written only for sheet types containing none of SO, RI
                    // or PS. At most one of the customer and supplier fields is filled for any
                    // entry.
                    if (dt.Rows[i]["fclsname1"].ToString().Trim() == provendorproj)
                    {
                        if (!MideVelParm.SheetType.Contains("SO") && !MideVelParm.SheetType.Contains("RI") && !MideVelParm.SheetType.Contains("PS"))
                        {
                            headnum = dt.Rows[i]["fobjid1"].ToString().Trim();
                        }
                        else
                        {
                            headnum = "";
                        }
                    }
                    else
                    {
                        headnum = "";
                    }
                    GlText = GlText + "\"" + headnum + "\",";



                    GlText = GlText + ",";

                    GlText = GlText + ",";

                    GlText = GlText + ",";

                    GlText = GlText + ",";

                    GlText = GlText + ",";

                    GlText = GlText + ",";

                    GlText = GlText + ",";

                    GlText = GlText + ",";

                    // From here on, most fields are fixed values or empties that hold their
                    // positions in the line.
                    GlText = GlText + "0,"; // 固定

                    GlText = GlText + ",";

                    GlText = GlText + ".00,";

                    GlText = GlText + ",";

                    GlText = GlText + ",";

                    GlText = GlText + ",";

                    GlText = GlText + ",";

                    GlText = GlText + ",";

                    GlText = GlText + ",";

                    GlText = GlText + ",";

                    GlText = GlText + ",";

                    GlText = GlText + "1,";

                    GlText = GlText + "1,";

                    GlText = GlText + "1,";

                    GlText = GlText + "1,";

                    GlText = GlText + "1,";

                    GlText = GlText + ",";

                    GlText = GlText + "1,";

                    GlText = GlText + "1,";

                    GlText = GlText + "1,";

                    GlText = GlText + "0,";

                    // The ledger id and branch name are quoted and come from MideVelParm, the same
                    // for every line.
                    GlText = GlText + "\"" + MideVelParm.gs_ac_u8_id + "\",";

                    GlText = GlText + "\"" + MideVelParm.SubBranchName + "\",";

                    // The accounting year comes from the voucher date, not the system clock.
                    GlText = GlText + System.Convert.ToDateTime(dt.Rows[i]["fdate"]).Year.ToString() + ",";

                    // The period is appended without quotes.
                    GlText = GlText + dt.Rows[i]["fperiod"] + ",";

                    GlText = GlText + "1,";

                    GlText = GlText + ",";

                    GlText = GlText + ",";

                    GlText = GlText + ",";

                    GlText = GlText + "0,";

                    GlText = GlText + ",";

                    // The one-based input row number. It is repeated in a later field.
                    GlText = GlText + (i + 1).ToString() + ",";

                    GlText = GlText + ",";

                    GlText = GlText + ".00,";

                    GlText = GlText + ",";

                    GlText = GlText + ",";

                    GlText = GlText + ",";

                    GlText = GlText + ",";

                    // fobjname1 is written whatever type slot 1 matched, and fobjname4 follows in
                    // a later field.
                    GlText = GlText + "\"" + dt.Rows[i]["fobjname1"] + "\",";

                    GlText = GlText + ",";

                    GlText = GlText + ",";

                    GlText = GlText + ",";

                    GlText = GlText + "\"" + dt.Rows[i]["fobjname4"] + "\",";

                    GlText = GlText + "0,";

                    GlText = GlText + "0,";

                    GlText = GlText + "0,";

                    GlText = GlText + ",";

                    GlText = GlText + ",";

                    GlText = GlText + "0,";

                    GlText = GlText + "0,";

                    GlText = GlText + ",";

                    GlText = GlText + ",";

                    GlText = GlText + ",";

                    GlText = GlText + (i + 1).ToString() + ",";

                    // The line ends with the unquoted ledger id followed by a trailing comma.
                    GlText = GlText + MideVelParm.gs_ac_u8_id + ",";

                    // Entries whose summary contains "批准后" are not written, but they still used up
                    // their i + 1 numbers.
                    if (dt.Rows[i]["fexp"].ToString().IndexOf("批准后") < 0)
                    {
                        Result.Append("\r\n");
                        Result.Append(GlText);
                    }



                }

            }

            // The parts are joined directly, so FilePath must end with a path separator and
            // FileType must include its dot.
            string file_name = MideVelParm.FilePath + MideVelParm.FileName + MideVelParm.FileType;
            // Encoding.Default uses the system's default code page. Trim removes leading and
            // trailing whitespace from the whole text.
            byte[] data = Encoding.Default.GetBytes(Result.ToString().Trim());
            // FileMode.Create replaces any existing file at that path.
            FileStream fs1 = new FileStream(file_name, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            fs1.Write(data, 0, data.Length);
            fs1.Close();
            // The success message depends only on the file existing after the write.
            if (System.IO.File.Exists(file_name))
            {
                MessageBox.Show("接口文件名为：" + file_name + "\n\n接口文件生成成功！", "提示信息");
            }
            else
            {
                MessageBox.Show("接口文件生成失败！", "提示信息");
            }



        }

    }
}
