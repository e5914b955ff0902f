/*
 * Writes voucher rows from a DataGridView into a copy of an Excel voucher template and saves it
 * under a new name. Export converts the grid to a DataTable. Interface_File_Kdc_160 builds the
 * output path from MideVelParm and reports the outcome in a message box. writeexcel_kdc_160 first
 * reads the subject table and the four project-type labels. It then opens the template through
 * Excel interop, fills sheet page1 with one row per entry from row 2 down, and saves the result.
 * Account names and auxiliary-item categories are looked up per row from those two tables.
 */
using System;
using System.Linq;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using System.Reflection;
namespace midevel.GalreBex
{
    //金蝶云专业版16.0导入插件
    public class KingCPro_v160 : GalbeDorlass
    {
        /// <summary>
        /// Display name and class name joined by '*'. The part before the '*' is the same text that
        /// writeexcel_kdc_160 compares with MideVelParm.InterfaceType, so the two must change
        /// together.
        /// </summary>
        public static string FinanceType = "金蝶云专业版V16.0" + "*" + "KingCPro_v160";

        public KingCPro_v160()
        {

        }

        /// <summary>
        /// Returns true once writing has been attempted. Failures inside the writer are reported
        /// only through the message boxes in Interface_File_Kdc_160, not through this return value.
        /// </summary>
        public override bool Export(DataGridView dgv)
        {
            DataTable table = GetDgvToTable(dgv);

            this.Interface_File_Kdc_160(table);

            return true;
        }

        /// <summary>
        /// 金蝶云专业版16.0
        /// </summary>
        /// <param name="dt"></param>
        public void Interface_File_Kdc_160(DataTable dt)
        {
            string err = "";
            // The path is a plain concatenation with no separator or dot inserted between the
            // parts. Only FileType is lower-cased.
            string file = MideVelParm.FilePath + MideVelParm.FileName + MideVelParm.FileType.ToLower();
            try
            {
                // The writer returns 1 on success, or -1 with err filled for a missing template or
                // a failed Excel start. An exception thrown inside it, such as an account id
                // missing from the subject table, lands in the catch below instead.
                if (writeexcel_kdc_160(dt, file, ref err) == 1)
                {
                    MessageBox.Show("接口文件名为：" + file + "\n\n接口文件生成成功！", "提示信息");
                }
                else
                {
                    MessageBox.Show("凭证信息写入模版失败,错误信息为:" + err, "提示信息");
                }
            }
            catch (Exception er)
            {
                MessageBox.Show("凭证信息写入模版失败,错误信息为:" + er.Message, "提示信息");
            }
        }

        /// <summary>
        /// 金蝶云专业版16.0 写入模版
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="sfile"></param>
        /// <returns></returns>
        public int writeexcel_kdc_160(DataTable dt, string sfile, ref string as_msg)
        {
            string as_exe = "";
            string ls_err = "";
            string fenti_desc = "";

            string fcode_id = "";
            string fcode_name = "";

            string fperiod_n = "";
            string fperiod_n_b = "";
            // iRow starts at 1 and is incremented before each write, so data starts on row 2 and
            // row 1 keeps the template's content. Li_x holds the entry number within the current
            // voucher.
            int iRow = 1, Li_x = 0;
            decimal ld_temp;
            // Only this InterfaceType is handled. For any other value nothing is written and the
            // method still returns 1.
            if (MideVelParm.InterfaceType == "金蝶云专业版V16.0")
            {
                // The template is read from the process's current directory, not from the output
                // folder. It must exist before Excel is started.
                as_exe = System.Environment.CurrentDirectory + "\\金蝶云专业版151凭证模板.xls";
                if (System.IO.File.Exists(as_exe) == false)
                {
                    as_msg = as_exe + "模版文件不存在!";
                    return -1;
                }
                //科目编码体系
                DataTable dtsubject_desc = MideVelDao.GetSheetBaseConfig("%", "05", ref ls_err);
                string f_client = "";
                string f_supplier = "";
                string f_persion = "";
                string f_store = "";
                string fobjid = "";
                string fobjname = "";
                string fcluseList = "";

                DataTable dtproject = MideVelDao.GetProjectTypeList(ref ls_err);
                // Project types '01' to '04' each supply the label that a row's fclsnameN must
                // equal to be exported under that category. A type with no row leaves its label
                // empty.
                var v = dtproject.Select("ProType_id = '01'");
                if (v.ToList().Count > 0)
                {
                    f_client = v[0]["protype_voucher"].ToString().Trim();
                }
                v = dtproject.Select("ProType_id = '02'");
                if (v.ToList().Count > 0)
                {
                    f_supplier = v[0]["protype_voucher"].ToString().Trim();
                }
                v = dtproject.Select("ProType_id = '03'");
                if (v.ToList().Count > 0)
                {
                    f_store = v[0]["protype_voucher"].ToString().Trim();
                }
                v = dtproject.Select("ProType_id = '04'");
                if (v.ToList().Count > 0)
                {
                    f_persion = v[0]["protype_voucher"].ToString().Trim();
                }

                // Excel runs hidden with alerts off, so SaveAs can replace an existing output file
                // without a prompt.
                var app = new Excel.Application();
                app.Visible = false;
                app.DisplayAlerts = false;
                app.AlertBeforeOverwriting = false;
                if (app == null)
                {
                    as_msg = "创建连接Excel应用失败！";
                    return -1;
                }
                Excel.Workbook workbook = null;
                Excel.Worksheet worksheet = null;
                try
                {

                // The third argument opens the template as writable. The filled workbook is
                // written out only through SaveAs below.
                workbook = app.Workbooks.Open(as_exe,
                                                      Missing.Value,
                                                      false,
                                                      Missing.Value,
                                                      Missing.Value,
                                                      Missing.Value,
                                                      Missing.Value,
                                                      Missing.Value,
                                                      Missing.Value,
                                                      Missing.Value,
                                                      Missing.Value,
                                                      Missing.Value,
                                                      Missing.Value,
                                                      Missing.Value,
                                                      Missing.Value);
                // The template must contain a sheet named page1. A missing sheet makes the method
                // throw, and the finally block still shuts Excel down.
                worksheet = workbook.Sheets["page1"] as Excel.Worksheet;
                #region 凭证写入模板
                for (int ii = 0; ii < dt.Rows.Count; ii++)
                {
                    iRow++;
                    worksheet.Cells[iRow, 1] = MideVelParm.VoucherDate;
                    // The fiscal year is the first four characters of VoucherDate parsed as an
                    // integer. VoucherDate must therefore start with four digits, or
                    // Convert.ToInt32 throws.
                    worksheet.Cells[iRow, 2] = Convert.ToInt32(MideVelParm.VoucherDate.Substring(0, 4));
                    worksheet.Cells[iRow, 3] = dt.Rows[ii]["fperiod"];
                    worksheet.Cells[iRow, 4] = dt.Rows[ii]["fgroup"].ToString().Trim();
                    fperiod_n = dt.Rows[ii]["fnum"].ToString().Trim();
                    worksheet.Cells[iRow, 5] = fperiod_n;

                    //生成科目代码
                    fcode_id = dt.Rows[ii]["facctid"].ToString().Trim();
                    // Single quotes are doubled so an id containing a quote still parses as one
                    // filter literal. If no subject matches, indexing [0] throws and the export
                    // stops.
                    fcode_name = dtsubject_desc.Select("Subject_ID='" + fcode_id.Replace("'", "''") + "'")[0]["Subject_Name"].ToString().Trim();

                    // The leading apostrophe makes Excel store the code as text, so leading zeros
                    // such as in 0101 are kept.
                    worksheet.Cells[iRow, 6] = "'" + fcode_id;
                    worksheet.Cells[iRow, 7] = fcode_name;
                    worksheet.Cells[iRow, 8] = "RMB";
                    worksheet.Cells[iRow, 9] = "人民币";
                    
                    //负数记账方式
                    
                    if (MideVelParm.SheetType == "RO" && MideVelParm.DisplayAmt == "YES")
                    {
                        // Negative-posting mode negates all three amounts. Example: debit 100 and
                        // credit 0 give -100 in column 10, -100 in column 11 and 0 in column 12.
                        // Column 10 is always the sum of both sides.
                        ld_temp = -(Convert.ToDecimal(dt.Rows[ii]["fcredit"]) + Convert.ToDecimal(dt.Rows[ii]["fdebit"]));
                        worksheet.Cells[iRow, 10] = ld_temp;
                        worksheet.Cells[iRow, 11] = -Convert.ToDecimal(dt.Rows[ii]["fdebit"]);
                        worksheet.Cells[iRow, 12] = -Convert.ToDecimal(dt.Rows[ii]["fcredit"]);
                    }
                    else
                    {
                        // Example: debit 0 and credit 250 give 250, 0 and 250 in columns 10 to 12.
                        ld_temp = Convert.ToDecimal(dt.Rows[ii]["fcredit"]) + Convert.ToDecimal(dt.Rows[ii]["fdebit"]);
                        worksheet.Cells[iRow, 10] = ld_temp;
                        worksheet.Cells[iRow, 11] = Convert.ToDecimal(dt.Rows[ii]["fdebit"]);
                        worksheet.Cells[iRow, 12] = Convert.ToDecimal(dt.Rows[ii]["fcredit"]);
                    }
                    worksheet.Cells[iRow, 13] = dt.Rows[ii]["fprepare"].ToString().Trim();
                    worksheet.Cells[iRow, 14] = "";
                    worksheet.Cells[iRow, 15] = "";
                    worksheet.Cells[iRow, 16] = "";
                    worksheet.Cells[iRow, 17] = "";
                    worksheet.Cells[iRow, 18] = "*";
                    worksheet.Cells[iRow, 19] = "";
                    worksheet.Cells[iRow, 20] = dt.Rows[ii]["fexp"].ToString().Trim();
                    worksheet.Cells[iRow, 21] = 0;
                    worksheet.Cells[iRow, 22] = "";
                    worksheet.Cells[iRow, 23] = 0;
                    worksheet.Cells[iRow, 24] = "";
                    // Column 25 is the date of the export run, not the voucher date.
                    worksheet.Cells[iRow, 25] = System.DateTime.Now.ToString("yyyy-MM-dd");
                    worksheet.Cells[iRow, 26] = "";
                    worksheet.Cells[iRow, 27] = 0;
                    // Column 28 is the zero-based row index across the whole table, so it keeps
                    // rising across voucher boundaries.
                    worksheet.Cells[iRow, 28] = ii;
                    worksheet.Cells[iRow, 29] = "";
                    worksheet.Cells[iRow, 30] = "";
                    worksheet.Cells[iRow, 31] = 1;
                    // Li_x counts entries within a voucher by comparing fnum with the previous
                    // row's value, and resets to 0 whenever fnum changes. Example: fnum 3, 3, 3, 4
                    // gives 0, 1, 2, 0. Rows of one voucher must be adjacent, or a number that
                    // reappears starts again at 0.
                    if (fperiod_n_b == "" || fperiod_n_b != fperiod_n)
                    {
                        Li_x = 0;
                    }
                    else if (fperiod_n_b != "" && fperiod_n_b == fperiod_n)
                    {
                        Li_x++;
                    }
                    fperiod_n_b = fperiod_n;

                    worksheet.Cells[iRow, 32] = Li_x;
                    fcluseList = "";
                    // Only the first three auxiliary slots are read. Each slot whose fclsnameN
                    // equals one of the four labels appends ',label---id---name'; a slot matching
                    // none appends nothing.
                    for (int iii = 1; iii <= 3; iii++)
                    {
                        fenti_desc = dt.Rows[ii]["fclsname" + iii.ToString()].ToString().Trim();
                        fobjid = dt.Rows[ii]["fobjid" + iii.ToString()].ToString().Trim();
                        fobjname = dt.Rows[ii]["fobjname" + iii.ToString()].ToString().Trim();
                        if (fenti_desc == f_client)
                        {
                            fcluseList += ",客户---" + fobjid + "---" + fobjname;
                        }
                        else if (fenti_desc == f_supplier)
                        {
                            fcluseList += ",供应商---" + fobjid + "---" + fobjname;
                        }
                        else if (fenti_desc == f_persion)
                        {
                            fcluseList += ",部门---" + fobjid + "---" + fobjname;
                        }
                        else if (fenti_desc == f_store)
                        {
                            fcluseList += ",仓库---" + fobjid + "---" + fobjname;
                        }
                    }
                    // Drops the leading comma. Example: ',客户---C01---A,部门---D02---B' becomes
                    // '客户---C01---A,部门---D02---B'. An empty list stays empty.
                    if (fcluseList.Length > 1)
                    {
                        fcluseList = fcluseList.Substring(1, fcluseList.Length - 1);
                    }
                    worksheet.Cells[iRow, 33] = fcluseList;
                    worksheet.Cells[iRow, 34] = 0;
                    worksheet.Cells[iRow, 35] = "";
                    worksheet.Cells[iRow, 36] = "";
                }
                #endregion
                // Writes the filled workbook to sfile rather than back over the template path.
                workbook.SaveAs(sfile,
                                            Missing.Value, Missing.Value, Missing.Value,
                                            Missing.Value, Missing.Value, Excel.XlSaveAsAccessMode.xlNoChange,
                                            Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value);

                }
                finally
                {
                    // Runs on success and after exceptions alike, so Excel is asked to quit even
                    // when a row lookup throws.
                    if (workbook != null)
                    {
                        workbook.Close(Missing.Value, Missing.Value, Missing.Value);
                    }
                    app.Quit();
                }
            }
            // Reached after a successful save, or when InterfaceType did not match and nothing was
            // written.
            return 1;
        }
    }
}
