/*
 * Exports voucher rows into a two-sheet Excel import template. Export turns the grid into a
 * DataTable, and Interface_File_Eas_820 builds the output path and shows either the file name or
 * the error text. writeexcel_Eas_820 reads the currency code from MideVel.ini, the project list
 * and the four project-type labels. It then opens the template through Excel interop and makes two
 * passes over the same rows: the 凭证 sheet gets one line per entry with direction and amounts, and
 * the 现金流量 sheet gets the rows again with per-voucher counters. Both sheets are saved together
 * under the new name. Interface_File_Eas_820 has no try/catch, so exceptions reach Export's
 * caller.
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
    //金蝶EAS V8.2.0导入插件
    public class KingDee_EAS820 : GalbeDorlass
    {
        /// <summary>
        /// The text before '*' must equal the InterfaceType value checked in writeexcel_Eas_820.
        /// </summary>
        public static string FinanceType = "金蝶EAS 8.2.0" + "*" + "KingDee_EAS820";
        public KingDee_EAS820()
        {

        }

        /// <summary>
        /// Returns true whenever writing does not throw, including when the template is missing.
        /// The result is shown only in a message box.
        /// </summary>
        public override bool Export(DataGridView dgv)
        {
            DataTable table = GetDgvToTable(dgv);

            this.Interface_File_Eas_820(table);

            return true;
        }

        /// <summary>
        /// 金蝶EAS V8.2.0
        /// </summary>
        /// <param name="dt"></param>

        public void Interface_File_Eas_820(DataTable dt)
        {
            string err = "";
            string file = MideVelParm.FilePath + MideVelParm.FileName + MideVelParm.FileType.ToLower();
            // Any exception from Excel or from a row conversion propagates out of here and out of
            // Export, with no message box shown.
            if (writeexcel_Eas_820(dt, file, ref err) == 1)
            {
                MessageBox.Show("接口文件名为：" + file + "\n\n接口文件生成成功！", "提示信息");
            }
            else
            {
                MessageBox.Show("凭证信息写入模版失败,错误信息为:" + err, "提示信息");
            }
        }

        /// <summary>
        /// 金蝶EAS V8.2.0 写入模板
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="sfile"></param>
        /// <returns></returns>
        public int writeexcel_Eas_820(DataTable dt, string sfile, ref string as_msg)
        {
            string as_exe = "";
            string ls_err = "";
            string fbz = "";
            string fdwbh = "";
            string fenti_desc = "";
            string fkm = "";
            string fperiod_n = "";
            string fperiod_n_b = "";
            string fperiod_y;
            string fperiod_y_b = "";
            int li_sum = 0;
            int i_entry = 1, i_entry_x = 0;
            // The ini file is opened from FileDir. This location is separate from the template,
            // which is read from the current directory, and from the output FilePath.
            MideVelIniFile AdmFpt_iniFile = new MideVelIniFile(MideVelParm.FileDir + "\\MideVel.ini");
            // The currency code comes from the app_env section of MideVel.ini, and "BB01" is used
            // when the key is absent.
            fbz = AdmFpt_iniFile.ReadString("app_env", "Coin_no", "BB01");
            // For any other InterfaceType nothing is written and 1 is still returned.
            if (MideVelParm.InterfaceType == "金蝶EAS 8.2.0")
            {
                as_exe = System.Environment.CurrentDirectory + "\\金蝶EAS 8.2.0导出导入模板.xls";
                if (System.IO.File.Exists(as_exe) == false)
                {
                    as_msg = as_exe + " 模版文件不存在!";
                    return -1;
                }
                //科目编码体系
                MideVelDao.GetSheetBaseConfig("%", "05", ref ls_err);

                // Project list used in both passes to translate the sub-branch code into a
                // project_id for column 1.
                DataTable project_List = MideVelDao.GetProjectListByType(ref ls_err);
                string f_client = "";
                string f_supplier = "";
                string f_persion = "";
                string f_store = "";
                string fobjid = "";
                string fobjname = "";
                DataTable dtproject = MideVelDao.GetProjectTypeList(ref ls_err);
                // Labels for project types 01 to 04. A row's fclsnameN must equal one of them to
                // fill columns 34 to 36.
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

                // Hidden Excel with alerts off, so SaveAs replaces an existing output file without
                // asking.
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

                // Entry lines go to the 凭证 sheet. They start at row 2 because i_entry starts at 1
                // and is incremented before each write.
                worksheet = workbook.Sheets["凭证"] as Excel.Worksheet;
                #region 凭证写入模板
                for (int ii = 0; ii < dt.Rows.Count; ii++)
                {
                    i_entry++;
                    fdwbh = MideVelParm.SubBranch;
                    // A sub-branch of '%' or null is written as '000'.
                    if (fdwbh == "%" || fdwbh == null)
                    {
                        fdwbh = "000";
                    }
                    // Looks for a type-03 project whose jxc_id equals the branch code, with quotes
                    // doubled for the filter literal. The first match's project_id is written;
                    // otherwise the branch code itself is written. The apostrophe keeps either
                    // value as text.
                    var vFdwbh = project_List.Select("project_type='03' and jxc_id = '" + fdwbh.Replace("'", "''") + "'");
                    if (vFdwbh.Length != 0)
                    {
                        worksheet.Cells[i_entry, 1] = "'" + vFdwbh[0]["project_id"].ToString().Trim();
                    }
                    else
                    {
                        worksheet.Cells[i_entry, 1] = "'" + fdwbh;
                    }

                    // Column 2 is the run date, while column 3 is the row's own fdate.
                    worksheet.Cells[i_entry, 2] = System.DateTime.Now.ToString("yyyy-MM-dd");
                    worksheet.Cells[i_entry, 3] = dt.Rows[ii]["fdate"].ToString();
                    worksheet.Cells[i_entry, 4] = dt.Rows[ii]["fperiod"];
                    worksheet.Cells[i_entry, 5] = dt.Rows[ii]["fgroup"].ToString().Trim();
                    fperiod_n = dt.Rows[ii]["fnum"].ToString().Trim();
                    // Left-pads the voucher number to five characters by prefixing zeros and
                    // keeping the last five. Example: '12' becomes '0000012' and then '00012'. A
                    // number longer than five keeps only its last five characters, so '123456'
                    // becomes '23456'.
                    worksheet.Cells[i_entry, 6] = ("00000" + fperiod_n).Substring(("00000" + fperiod_n).Length - 5, 5);
                    // li_sum is the zero-based line number within the current voucher and resets
                    // whenever fnum differs from the previous row's value. Example: fnum 7, 7, 8
                    // gives 0, 1, 0. Rows of one voucher must be adjacent.
                    if (fperiod_n_b == "" || fperiod_n_b != fperiod_n)
                    {
                        li_sum = 0;
                    }
                    else if (fperiod_n_b != "" && fperiod_n_b == fperiod_n)
                    {
                        li_sum++;
                    }
                    fperiod_n_b = fperiod_n;
                    worksheet.Cells[i_entry, 7] = "'" + li_sum.ToString();

                    worksheet.Cells[i_entry, 8] = dt.Rows[ii]["fexp"].ToString().Trim();
                    worksheet.Cells[i_entry, 9] = "'" + dt.Rows[ii]["facctid"].ToString().Trim();
                    worksheet.Cells[i_entry, 10] = fbz;
                    worksheet.Cells[i_entry, 11] = "1";
                    // Direction: 'D' writes 1 to column 12 and the debit amount to column 13,
                    // while 'C' writes 0 and the credit amount. Any other fdc value goes to column
                    // 12 unchanged and leaves column 13 as the template has it.
                    fkm = dt.Rows[ii]["fdc"].ToString().Trim();
                    if (fkm == "D")
                    {
                        fkm = "1";
                        worksheet.Cells[i_entry, 13] = Convert.ToDecimal(dt.Rows[ii]["fdebit"]);
                    }
                    else if (fkm == "C")
                    {
                        fkm = "0";
                        worksheet.Cells[i_entry, 13] = Convert.ToDecimal(dt.Rows[ii]["fcredit"]);
                    }
                    worksheet.Cells[i_entry, 12] = "'" + fkm;
                    worksheet.Cells[i_entry, 14] = "0";
                    worksheet.Cells[i_entry, 15] = "0";

                    // Both sides are also written unconditionally to columns 16 and 17, so these
                    // two columns carry the amounts whatever fdc holds.
                    worksheet.Cells[i_entry, 16] = Convert.ToDecimal(dt.Rows[ii]["fdebit"]);
                    worksheet.Cells[i_entry, 17] = Convert.ToDecimal(dt.Rows[ii]["fcredit"]);
                    worksheet.Cells[i_entry, 18] = "";
                    worksheet.Cells[i_entry, 19] = "";
                    worksheet.Cells[i_entry, 20] = "";
                    worksheet.Cells[i_entry, 21] = "0";
                    worksheet.Cells[i_entry, 22] = "FALSE";
                    worksheet.Cells[i_entry, 23] = "";
                    worksheet.Cells[i_entry, 24] = "FALSE";
                    worksheet.Cells[i_entry, 25] = "";
                    worksheet.Cells[i_entry, 26] = "";
                    worksheet.Cells[i_entry, 27] = "";
                    worksheet.Cells[i_entry, 28] = "0";
                    worksheet.Cells[i_entry, 29] = "";
                    worksheet.Cells[i_entry, 30] = "";
                    worksheet.Cells[i_entry, 31] = "";
                    worksheet.Cells[i_entry, 32] = "";
                    worksheet.Cells[i_entry, 33] = "";
                    // Columns 34 to 36 hold a single auxiliary item. The loop checks slots 1 to 3
                    // in order, and each matching slot overwrites the one before, so the last
                    // matching slot wins.
                    for (int iii = 1; iii <= 3; iii++)
                    {
                        fenti_desc = dt.Rows[ii]["fclsname" + iii.ToString()].ToString().Trim();
                        fobjid = dt.Rows[ii]["fobjid" + iii.ToString()].ToString().Trim();
                        fobjname = dt.Rows[ii]["fobjname" + iii.ToString()].ToString().Trim();
                        if (fenti_desc == f_client)
                        {
                            worksheet.Cells[i_entry, 34] = "客户";
                            worksheet.Cells[i_entry, 35] = fobjid;
                            worksheet.Cells[i_entry, 36] = fobjname;
                        }
                        else if (fenti_desc == f_supplier)
                        {
                            worksheet.Cells[i_entry, 34] = "供应商";
                            worksheet.Cells[i_entry, 35] = fobjid;
                            worksheet.Cells[i_entry, 36] = fobjname;
                        }
                        else if (fenti_desc == f_persion)
                        {
                            worksheet.Cells[i_entry, 34] = "部门";
                            worksheet.Cells[i_entry, 35] = fobjid;
                            worksheet.Cells[i_entry, 36] = fobjname;
                        }
                        else if (fenti_desc == f_store)
                        {
                            worksheet.Cells[i_entry, 34] = "仓库";
                            worksheet.Cells[i_entry, 35] = fobjid;
                            worksheet.Cells[i_entry, 36] = fobjname;
                        }
                    }
                }
                #endregion
                #region 现金流量
                // Second pass over the same DataTable, again from row 2, on the 现金流量 sheet. The
                // counters from the first pass are reset here; fperiod_y_b is still empty because
                // only this pass uses it.
                li_sum = 1;
                i_entry = 1;
                fperiod_n_b = "";
                worksheet = workbook.Sheets["现金流量"] as Excel.Worksheet;

                for (int ii = 0; ii < dt.Rows.Count; ii++)
                {
                    i_entry++;
                    fdwbh = MideVelParm.SubBranch;
                    if (fdwbh == "%" || fdwbh == null)
                    {
                        fdwbh = "000";
                    }
                    // Same branch-to-project lookup as on the first sheet, repeated for each row.
                    var vFdwbh = project_List.Select("project_type='03' and jxc_id = '" + fdwbh.Replace("'", "''") + "'");
                    if (vFdwbh.Length != 0)
                    {
                        worksheet.Cells[i_entry, 1] = "'" + vFdwbh[0]["project_id"].ToString().Trim();
                    }
                    else
                    {
                        worksheet.Cells[i_entry, 1] = "'" + fdwbh;
                    }
                    worksheet.Cells[i_entry, 2] = System.DateTime.Now.ToString("yyyy-MM-dd");
                    worksheet.Cells[i_entry, 3] = dt.Rows[ii]["fperiod"];
                    worksheet.Cells[i_entry, 4] = dt.Rows[ii]["fgroup"].ToString().Trim();
                    fperiod_n = dt.Rows[ii]["fnum"].ToString().Trim();
                    // Same five-character zero padding as on the first sheet.
                    worksheet.Cells[i_entry, 5] = ("00000" + fperiod_n).Substring(("00000" + fperiod_n).Length - 5, 5);

                    fperiod_y = fperiod_n;
                    // i_entry_x is the one-based line number within a voucher. Example: fnum 7, 7,
                    // 8 gives 1, 2, 1.
                    if (fperiod_y_b == "" || fperiod_y_b != fperiod_y)
                    {
                        i_entry_x = 1;
                    }
                    else if (fperiod_y_b != "" && fperiod_y_b == fperiod_y)
                    {
                        i_entry_x++;
                    }
                    fperiod_y_b = fperiod_y;
                    worksheet.Cells[i_entry, 6] = fbz;
                    worksheet.Cells[i_entry, 7] = "'" + i_entry_x.ToString();

                    // li_sum counts down within a voucher, starting from the table's total row
                    // count. Example: with 10 rows where voucher 7 has three lines, column 8 gets
                    // 10, 9, 8, and the next voucher starts again at 10.
                    if (fperiod_n_b == "" || fperiod_n_b != fperiod_n)
                    {
                        li_sum = dt.Rows.Count;
                    }
                    else if (fperiod_n_b != "" && fperiod_n_b == fperiod_n)
                    {
                        li_sum = li_sum - 1;
                    }
                    fperiod_n_b = fperiod_n;
                    worksheet.Cells[i_entry, 8] = "'" + li_sum.ToString();
                    worksheet.Cells[i_entry, 9] = "";
                    worksheet.Cells[i_entry, 10] = "";
                    worksheet.Cells[i_entry, 11] = "1";
                    // Column 11 is first set to "1" and then replaced by the amount when fdc is
                    // 'D' or 'C'. In those cases columns 11 and 12 both hold that side's amount.
                    // Any other fdc leaves "1" in column 11 and column 12 empty.
                    fkm = dt.Rows[ii]["fdc"].ToString().Trim();
                    if (fkm == "D")
                    {
                        worksheet.Cells[i_entry, 11] = Convert.ToDecimal(dt.Rows[ii]["fdebit"]);
                        worksheet.Cells[i_entry, 12] = Convert.ToDecimal(dt.Rows[ii]["fdebit"]);
                    }
                    else if (fkm == "C")
                    {
                        fkm = "0";
                        worksheet.Cells[i_entry, 11] = Convert.ToDecimal(dt.Rows[ii]["fcredit"]);
                        worksheet.Cells[i_entry, 12] = Convert.ToDecimal(dt.Rows[ii]["fcredit"]);
                    }
                    worksheet.Cells[i_entry, 13] = "0";
                    worksheet.Cells[i_entry, 14] = "'1";
                    worksheet.Cells[i_entry, 15] = "'0";
                }
                #endregion
                // Both sheets are saved together into sfile.
                workbook.SaveAs(sfile,
                                            Missing.Value, Missing.Value, Missing.Value,
                                            Missing.Value, Missing.Value, Excel.XlSaveAsAccessMode.xlNoChange,
                                            Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value);

                }
                finally
                {
                    if (workbook != null)
                    {
                        // Closes without saving changes, so the template path is not written.
                        // Excel is still told to quit even when a row throws.
                        workbook.Close(false, Missing.Value, Missing.Value);
                    }
                    app.Quit();
                }
            }
            // Returned after saving, or when InterfaceType did not match. Excel or data errors
            // surface as exceptions rather than as -1.
            return 1;
        }
    }
}
