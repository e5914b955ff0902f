/*
 * Turns voucher rows from a DataGridView into an import file for an accounting package. It first
 * fills a workbook template through Excel automation and saves it under the configured output
 * name. If that step fails, the user may choose to have the same vouchers built as DataTable rows
 * and handed to the inherited ExportFile. Both paths look up account names in the subject table
 * and four category labels in the project-type list. They walk the rows in order and format the
 * voucher number, direction and amounts the same way. Up to three auxiliary slots per row are
 * routed by category name, and paths, names and types come from MideVelParm.
 */
using System;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
namespace midevel.GalreBex
{
    /// <summary>
    /// Export target built on GalbeDorlass; the table built from the grid must carry fnum, facctid,
    /// fdc, fdebit, fcredit, fgroup, fexp, fdate and fclsname, fobjid and fobjname with suffixes 1
    /// to 3.
    /// </summary>
    public class YongYou_T_Add_121: GalbeDorlass
    {
        /// <summary>
        /// Returns true whenever Interface_File_tplus finishes, whatever it produced; the outcome
        /// reaches the user only through message boxes, and exceptions from Excel or the data
        /// lookups propagate out of this call.
        /// </summary>
        public override Boolean Export(DataGridView dgv)
        {
            Interface_File_tplus(GetDgvToTable(dgv));
            return true;
        }

        /// <summary>
        /// Display label and class name joined by '*', so splitting on '*' yields the label first
        /// and YongYou_T_Add_121 second.
        /// </summary>
        public static string FinanceType = "用友畅捷通T+12.1" + "*" + "YongYou_T_Add_121";

        /// <summary>
        /// 用友畅捷通T+12.1凭证导入接口文件生成
        /// </summary>
        /// <param name="dt">凭证信息表</param>
        public void Interface_File_tplus(DataTable dt)
        {
            // Filled by WriteExcel_tplus only when it fails, and then wrapped into the question
            // shown to the user.
            string as_msg = "";
            // Plain concatenation, so FilePath must already end with a path separator; FileType is
            // lowercased, e.g. 'C:\out\' + 'V01' + '.XLS' gives 'C:\out\V01.xls'.
            string ls_file_name = MideVelParm.FilePath + MideVelParm.FileName + MideVelParm.FileType.ToLower();
            // A result of 1 means the template was filled and saved; -1 means the template step
            // failed, with the reason left in as_msg.
            if (WriteExcel_tplus(dt, ls_file_name, ref as_msg) == 1)
            {
                MessageBox.Show("接口文件名为：" + ls_file_name + "\n\n" + "接口文件生成成功！", "提示信息");
            }
            else//导出文件
            {
                as_msg = "凭证信息写入模版失败,错误信息为:" + as_msg + "\n\n" + "是否直接将凭证导出为XLS格式文件?";
                // Yes is the default button; answering No leaves no file written at all.
                if (MessageBox.Show(as_msg, "提示信息", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    // Writes to the same file name as the template path would have used.
                    SaveExcel_tplus(dt, ls_file_name);
                }
            }
        }

        /// <summary>
        /// T+版向模版文件插入记录
        /// </summary>
        /// <param name="dt">凭证信息表</param>
        /// <param name="as_file_name">生成凭证文件名称</param>
        /// <param name="as_msg">错误信息</param>
        /// <returns></returns>
        private int WriteExcel_tplus(DataTable dt, string as_file_name, ref string as_msg)
        {
            string ls_model_file;
            // ls_db, ls_jsk and ls_jjdc live outside the row loop, so they keep the values from
            // the last row whose fdc was D or C.
            string ls_num, ls_code, ls_name, ls_db = "", ls_jsk = "", ls_jjdc = "";
            string ls_dao_msg = "";
            // Worksheet row cursor: it starts at 1 and is incremented before each write, so data
            // begins on row 2 below the template's header row.
            int ll_row = 1;

            // Exact string match against the configured interface type; the whole template step
            // sits inside this branch.
            if (MideVelParm.InterfaceType == "用友畅捷通T+12.1")//用友畅捷通T+12.1凭证导入
            {
                // The template is resolved against the process's current working directory, which
                // can differ from the executable's folder.
                ls_model_file = Environment.CurrentDirectory + @"\" + "凭证导入导出.xls";
                if (System.IO.File.Exists(ls_model_file) == false)
                {
                    // This failure is what makes the caller offer the plain-table export.
                    as_msg = "模版文件不存在!";
                    return -1;
                }
                //取出会计科目表
                DataTable ldt_subject;
                // An account code of the grid missing from the subject table is written with an
                // empty name.
                ldt_subject = MideVelDao.GetSheetBaseConfig("%", "05", ref ls_dao_msg);

               // Category labels read from the project-type list; each stays empty when its type
               // code has no row.
               string  ls_text_dept = ""; //部门
               string  ls_text_per = "";   //个人
               string  ls_text_supp = "";  //供应商
               string  ls_text_cust = "";  //客户
               // Working values for one auxiliary slot, overwritten on each of the three slots of
               // every row.
               string  ls_clsid_cust = "";  //辅助核算类别
               string  ls_objid_cust = ""; //辅助核算编码
               string  ls_objname_cust = "";//辅助核算名称

                // Four lookups by ProType_id '01' to '04' take the first matching row's trimmed
                // protype_voucher as the department, person, supplier and customer label, later
                // compared with each row's fclsname values.
                DataTable ldt_flex = MideVelDao.GetProjectTypeList(ref ls_dao_msg);
               
                DataRow[] ldr_flex;
                ldr_flex = ldt_flex.Select("ProType_id = '01'");
                if (ldr_flex.ToList().Count > 0)
                {
                    ls_text_dept = ldr_flex[0]["protype_voucher"].ToString().Trim();
                }
                ldr_flex = ldt_flex.Select("ProType_id = '02'");
                if (ldr_flex.ToList().Count > 0)
                {
                    ls_text_per = ldr_flex[0]["protype_voucher"].ToString().Trim();
                }
                ldr_flex = ldt_flex.Select("ProType_id = '03'");
                if (ldr_flex.ToList().Count > 0)
                {
                    ls_text_supp = ldr_flex[0]["protype_voucher"].ToString().Trim();
                }
                ldr_flex = ldt_flex.Select("ProType_id = '04'");
                if (ldr_flex.ToList().Count > 0)
                {
                    ls_text_cust = ldr_flex[0]["protype_voucher"].ToString().Trim();
                }

                Excel.Application ExcelApp = null;

                // Hidden instance with alerts off, so SaveAs replaces an existing output file
                // without prompting and no dialog blocks the automation.
                ExcelApp = new Excel.Application();
                ExcelApp.Visible = false;
                ExcelApp.DisplayAlerts = false;
                ExcelApp.AlertBeforeOverwriting = false;
                if (ExcelApp == null)
                {
                    as_msg = "创建连接Excel应用失败！";
                    return -1;
                }

                // Declared before try so that finally can close and release whatever was obtained
                // before an exception.
                Excel._Workbook xlWorkbookData = null;
                Excel._Worksheet xlWorksheetData = null;

                // Exceptions from opening, writing or saving are not caught here: finally closes
                // the workbook without saving, quits Excel and releases the COM objects, and the
                // exception then propagates to the caller.
                try
                {
                // The third argument is ReadOnly = false; the template file stays unchanged
                // because the result is saved under a new name and the workbook is then closed
                // without saving.
                xlWorkbookData = ExcelApp.Workbooks.Open(ls_model_file,
                                                        System.Type.Missing,
                                                        false,
                                                        System.Type.Missing,
                                                        System.Type.Missing,
                                                        System.Type.Missing,
                                                        System.Type.Missing,
                                                        System.Type.Missing,
                                                        System.Type.Missing,
                                                        System.Type.Missing,
                                                        System.Type.Missing,
                                                        System.Type.Missing,
                                                        System.Type.Missing,
                                                        System.Type.Missing,
                                                        System.Type.Missing);
                // The sheet is found by its name; the as cast gives null if that item is not a
                // worksheet.
                xlWorksheetData = xlWorkbookData.Sheets["凭证导入导出"] as Excel._Worksheet;

                //逐行写入凭证数据
                for (int li = 0; li < dt.Rows.Count; li++)
                {
                    ll_row++;
                    // Left-pad with four zeros and keep the last four characters: fnum '7' gives
                    // '00007' and then '0007'; '12345' gives '000012345' and then '2345', so
                    // longer numbers lose their leading digits.
                    ls_num = "0000" + dt.Rows[li]["fnum"].ToString().Trim();
                    ls_code = dt.Rows[li]["facctid"].ToString().Trim();
                    // One Select over the subject table per voucher row, with the account code
                    // placed between single quotes in the filter.
                    DataRow[] ldr_subject = ldt_subject.Select("Subject_ID='" + ls_code + "'");
                    ls_name = ldr_subject.Length > 0 ? ldr_subject[0]["Subject_Name"].ToString().Trim() : "";
                    // fdc is trimmed before comparison; 'D' takes fdebit and 'C' takes fcredit,
                    // and the original-currency and local-currency cells both receive the same
                    // rounded value.
                    if (dt.Rows[li]["fdc"].ToString().Trim() == "D")
                    {
                        ls_db = "借方";
                        // Math.Round on decimal rounds half to even: 10.125 becomes 10.12 and
                        // 10.135 becomes 10.14. A DBNull amount makes Convert.ToDecimal throw, and
                        // ToString follows the current culture's decimal separator.
                        ls_jsk = Math.Round(Convert.ToDecimal(dt.Rows[li]["fdebit"]),2).ToString().Trim();
                        ls_jjdc = Math.Round(Convert.ToDecimal(dt.Rows[li]["fdebit"]), 2).ToString().Trim();
                    }
                    else if (dt.Rows[li]["fdc"].ToString().Trim() == "C")
                    {
                        ls_db = "贷方";
                        // The credit text is not trimmed, but decimal.ToString adds no padding, so
                        // the result matches the debit form.
                        ls_jsk = Math.Round(Convert.ToDecimal(dt.Rows[li]["fcredit"]), 2).ToString();
                        ls_jjdc = Math.Round(Convert.ToDecimal(dt.Rows[li]["fcredit"]), 2).ToString();
                    }
                    //给excel各个列进行赋值
                    xlWorksheetData.Cells[ll_row, 1] = MideVelParm.VoucherDate;//制单日期
                    // The voucher type comes from the row's fgroup, whereas SaveExcel_tplus writes
                    // a fixed type.
                    xlWorksheetData.Cells[ll_row, 2] = dt.Rows[li]["fgroup"].ToString().ToString();//凭证类别
                    xlWorksheetData.Cells[ll_row, 3] = ls_num.Substring(ls_num.Length - 4, 4);//凭证编号
                    xlWorksheetData.Cells[ll_row, 7] = dt.Rows[li]["fexp"].ToString().Trim();//摘要
                    xlWorksheetData.Cells[ll_row, 8] = ls_code;//科目编码
                    xlWorksheetData.Cells[ll_row, 9] = ls_name;//科目
                    xlWorksheetData.Cells[ll_row, 10] = "人民币";//币种
                    xlWorksheetData.Cells[ll_row, 14] = ls_db;//借贷方向
                    xlWorksheetData.Cells[ll_row, 15] = ls_jsk;//原币
                    xlWorksheetData.Cells[ll_row, 16] = ls_jjdc;//本币
                    // Column 19, the BizNo position, gets the summary text again, untrimmed.
                    xlWorksheetData.Cells[ll_row, 19] = dt.Rows[li]["fexp"].ToString();
                    // Convert.ToDateTime accepts a DateTime or a parsable string; the cell gets a
                    // four-digit year, month and day joined by hyphens.
                    xlWorksheetData.Cells[ll_row, 20] = Convert.ToDateTime(dt.Rows[li]["fdate"]).ToString("yyyy-MM-dd");//业务日期
                    
                    // A missing fclsname, fobjid or fobjname column for any slot makes the row
                    // indexer throw. A later slot that maps to the same columns overwrites an
                    // earlier one.
                    for (int i = 1; i <= 3; i++)
                    {
                        ls_clsid_cust = dt.Rows[li]["fclsname"+i.ToString()].ToString().Trim(); 
                        ls_objid_cust = dt.Rows[li]["fobjid" +i.ToString()].ToString().Trim();
                        ls_objname_cust = dt.Rows[li]["fobjname" + i.ToString()].ToString().Trim();
                        // Department and person share columns 26 and 27, the customer code and
                        // name positions in the field list; customer and supplier share 28 and 29,
                        // the department positions.
                        if (ls_clsid_cust == ls_text_dept || ls_clsid_cust == ls_text_per)//部门、个人
                        {
                            xlWorksheetData.Cells[ll_row, 26] = ls_objid_cust;
                            xlWorksheetData.Cells[ll_row, 27] = ls_objname_cust;
                        }
                        else if (ls_clsid_cust == ls_text_cust || ls_clsid_cust == ls_text_supp)//客户、供应商
                        {
                            xlWorksheetData.Cells[ll_row, 28] = ls_objid_cust;
                            xlWorksheetData.Cells[ll_row, 29] = ls_objname_cust;
                        }
                        else if (ls_clsid_cust == "类别")//类别
                        {
                            // The literal category name '类别' goes to columns 36 and 37, the first
                            // extended auxiliary code and name.
                            xlWorksheetData.Cells[ll_row, 36] = ls_objid_cust;
                            xlWorksheetData.Cells[ll_row, 37] = ls_objname_cust;
                        }
                    }
                }

                //保存excel文件，用saveas实现
                xlWorkbookData.SaveAs(as_file_name,
                                            System.Type.Missing,
                                            System.Type.Missing,
                                            System.Type.Missing,
                                            System.Type.Missing,
                                            System.Type.Missing,
                                            Excel.XlSaveAsAccessMode.xlNoChange,
                                            System.Type.Missing,
                                            System.Type.Missing,
                                            System.Type.Missing,
                                            System.Type.Missing,
                                            System.Type.Missing);
                }
                finally
                {
                //关闭工作簿对象
                if (xlWorkbookData != null)
                {
                    // Closes without saving again; the file on disk is already the SaveAs output.
                    xlWorkbookData.Close(false, System.Type.Missing, System.Type.Missing);
                }

                //关闭excel连接
                ExcelApp.Quit();
                // Releasing each runtime callable wrapper after Quit lets the hidden Excel process
                // end instead of staying alive while references remain.
                if (xlWorksheetData != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(xlWorksheetData);
                }
                if (xlWorkbookData != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(xlWorkbookData);
                }
                // ExcelApp is released last, after the workbook and worksheet obtained from it.
                System.Runtime.InteropServices.Marshal.ReleaseComObject(ExcelApp);
                }
            }
            // The value 1 tells Interface_File_tplus that no failure message is needed.
            return 1;
        }

        /// <summary>
        /// T+模版文件插入记录，创建DATATABLE
        /// </summary>
        /// <param name="dt">凭证信息表</param>
        /// <param name="as_file_name">生成凭证文件名</param>
        /// <returns></returns>
        private int SaveExcel_tplus(DataTable dt, string as_file_name)
        {
            // Builds the same voucher lines as WriteExcel_tplus, but as DataTable rows, one per
            // grid row after an optional caption row, and leaves the writing to the inherited
            // ExportFile.
            string ls_num, ls_code, ls_name, ls_db = "", ls_jsk = "", ls_jjdc = "";
            string ls_clsid_cust = "";
            // clo is an inherited field; here it gets 55 triples of name, 'String' and '200',
            // ordered so that entry n matches template column n in WriteExcel_tplus.
            clo = new string[,] {{"madedate","String","200"},{"doctype","String","200"},
                                {"doccode","String","200"},{"docsourcetype","String","200"},
                                {"isdefrence","String","200"},{"attachedvouchernum","String","200"},
                                {"summary","String","200"},{"accountcode","String","200"},
                                {"accountname","String","200"},{"currency","String","200"},
                                {"exchangerate","String","200"},{"quantity","String","200"},
                                {"price","String","200"},{"direction","String","200"},
                                {"origamount","String","200"},{"amount","String","200"},
                                {"billno","String","200"},{"billdate","String","200"},
                                {"bizno","String","200"},{"bizdate","String","200"},
                                {"duedate","String","200"},{"clerkcode","String","200"},
                                {"clerkname","String","200"},{"bankaccountname","String","200"},
                                {"settlestylename","String","200"},{"auxacccustomercode","String","200"},
                                {"auxacccustomername","String","200"},{"auxaccdepartmentcode","String","200"},
                                {"auxaccdepartmentname","String","200"},{"auxaccinventorycode","String","200"},
                                {"auxaccinventoryname","String","200"},{"auxaccpersoncode","String","200"},
                                {"auxaccpersonname","String","200"},{"auxaccprojectcode","String","200"},
                                {"auxaccprojectname","String","200"},{"exauxacc1code","String","200"},
                                {"exauxacc1name","String","200"},{"exauxacc2code","String","200"},
                                {"exauxacc2name","String","200"},{"exauxacc3code","String","200"},
                                {"exauxacc3name","String","200"},{"exauxacc4code","String","200"},
                                {"exauxacc4name","String","200"},{"exauxacc5code","String","200"},
                                {"exauxacc5name","String","200"},{"exauxacc6code","String","200"},
                                {"exauxacc6name","String","200"},{"exauxacc7code","String","200"},
                                {"exauxacc7name","String","200"},{"exauxacc8code","String","200"},
                                {"exauxacc8name","String","200"},{"exauxacc9code","String","200"},
                                {"exauxacc9name","String","200"},{"exauxacc10code","String","200"},
                                {"exauxacc10name","String","200"}};
            DataTable ldt_voucher;
            // The table name comes from MideVelParm.FileName and the columns from clo; clearing
            // the rows lets the caption row, when added, come first.
            ldt_voucher = CreateDT(MideVelParm.FileName, clo);
            ldt_voucher.Rows.Clear();
            // Case-sensitive comparison: only the exact text '.DBF' skips the caption row; any
            // other type, including '.dbf', gets the Chinese captions as its first row.
            if (MideVelParm.FileType != ".DBF")//excel格式第一行为列名
            {
                DataRow ldr_voucher = ldt_voucher.NewRow();
                ldr_voucher["MadeDate"] = "制单日期";
                ldr_voucher["DocType"] = "凭证类别";
                ldr_voucher["DocCode"] = "凭证编号";
                ldr_voucher["DocSourceType"] = "来源类型";
                ldr_voucher["IsDefrence"] = "差异凭证";
                ldr_voucher["AttachedvoucherNum"] = "附单据数";
                ldr_voucher["Summary"] = "摘要";
                ldr_voucher["accountCode"] = "科目编码";
                ldr_voucher["accountName"] = "科目";
                ldr_voucher["currency"] = "币种";
                ldr_voucher["exchangerate"] = "汇率";
                ldr_voucher["Quantity"] = "数量";
                ldr_voucher["Price"] = "单价";
                ldr_voucher["Direction"] = "借贷方向";
                ldr_voucher["OrigAmount"] = "原币";
                ldr_voucher["Amount"] = "本币";
                ldr_voucher["billNo"] = "票据号";
                ldr_voucher["billDate"] = "票据日期";
                ldr_voucher["BizNo"] = "业务单号";
                ldr_voucher["BizDate"] = "业务日期";
                ldr_voucher["dueDate"] = "到期日";
                ldr_voucher["ClerkCode"] = "业务员编码";
                ldr_voucher["ClerkName"] = "业务员";
                ldr_voucher["BankAccountName"] = "银行帐号";
                ldr_voucher["SettlestyleName"] = "结算方式";
                ldr_voucher["AuxAccCustomerCode"] = "往来单位编码";
                ldr_voucher["AuxAccCustomerName"] = "往来单位";
                ldr_voucher["AuxAccDepartmentCode"] = "部门编码";
                ldr_voucher["AuxAccDepartmentName"] = "部门";
                ldr_voucher["AuxAccInventoryCode"] = "存货编码";
                ldr_voucher["AuxAccInventoryName"] = "存货";
                ldr_voucher["AuxAccPersonCode"] = "人员编码";
                ldr_voucher["AuxAccPersonName"] = "人员";
                ldr_voucher["AuxAccProjectCode"] = "项目编码";
                ldr_voucher["AuxAccProjectName"] = "项目";
                ldr_voucher["Exauxacc1Code"] = "扩展辅助1编码";
                ldr_voucher["Exauxacc1Name"] = "扩展辅助1";
                ldr_voucher["Exauxacc2Code"] = "扩展辅助2编码";
                ldr_voucher["Exauxacc2Name"] = "扩展辅助2";
                ldr_voucher["Exauxacc3Code"] = "扩展辅助3编码";
                ldr_voucher["Exauxacc3Name"] = "扩展辅助3";
                ldr_voucher["Exauxacc4Code"] = "扩展辅助4编码";
                ldr_voucher["Exauxacc4Name"] = "扩展辅助4";
                ldr_voucher["Exauxacc5Code"] = "扩展辅助5编码";
                ldr_voucher["Exauxacc5Name"] = "扩展辅助5";
                ldr_voucher["Exauxacc6Code"] = "扩展辅助6编码";
                ldr_voucher["Exauxacc6Name"] = "扩展辅助6";
                ldr_voucher["Exauxacc7Code"] = "扩展辅助7编码";
                ldr_voucher["Exauxacc7Name"] = "扩展辅助7";
                ldr_voucher["Exauxacc8Code"] = "扩展辅助8编码";
                ldr_voucher["Exauxacc8Name"] = "扩展辅助8";
                ldr_voucher["Exauxacc9Code"] = "扩展辅助9编码";
                ldr_voucher["Exauxacc9Name"] = "扩展辅助9";
                ldr_voucher["Exauxacc10Code"] = "扩展辅助10编码";
                ldr_voucher["Exauxacc10Name"] = "扩展辅助10";
                ldt_voucher.Rows.Add(ldr_voucher);
            }

            //取出会计科目表
            DataTable ldt_subject;
            string as_msg = "";
            // Same subject and category lookups as the template path; a missing account code
            // gets an empty name here too.
            ldt_subject = MideVelDao.GetSheetBaseConfig("%", "05", ref as_msg);


            string ls_text_dept = ""; //部门
            string ls_text_per = "";   //个人
            string ls_text_supp = "";  //供应商
            string ls_text_cust = "";  //客户
            string ls_objid_cust = ""; //辅助核算编码
            string ls_objname_cust = "";//辅助核算名称

            DataTable ldt_flex = MideVelDao.GetProjectTypeList(ref as_msg);

            DataRow[] ldr_flex;
            ldr_flex = ldt_flex.Select("ProType_id = '01'");
            if (ldr_flex.ToList().Count > 0)
            {
                ls_text_dept = ldr_flex[0]["protype_voucher"].ToString().Trim();
            }
            ldr_flex = ldt_flex.Select("ProType_id = '02'");
            if (ldr_flex.ToList().Count > 0)
            {
                ls_text_per = ldr_flex[0]["protype_voucher"].ToString().Trim();
            }
            ldr_flex = ldt_flex.Select("ProType_id = '03'");
            if (ldr_flex.ToList().Count > 0)
            {
                ls_text_supp = ldr_flex[0]["protype_voucher"].ToString().Trim();
            }
            ldr_flex = ldt_flex.Select("ProType_id = '04'");
            if (ldr_flex.ToList().Count > 0)
            {
                ls_text_cust = ldr_flex[0]["protype_voucher"].ToString().Trim();
            }

            // No row cursor is needed here; rows are appended in grid order after the optional
            // caption row.
            for (int li = 0; li < dt.Rows.Count; li++)
            {
                ls_num = "0000" + dt.Rows[li]["fnum"].ToString().Trim();
                ls_code = dt.Rows[li]["facctid"].ToString().Trim();
                DataRow[] ldr_subject = ldt_subject.Select("Subject_ID='" + ls_code + "'");
                ls_name = ldr_subject.Length > 0 ? ldr_subject[0]["Subject_Name"].ToString().Trim() : "";
                // fdc is compared without Trim here, so a padded value such as 'D ' matches
                // neither branch.
                if (dt.Rows[li]["fdc"].ToString() == "D")
                {
                    ls_db = "借方";
                    ls_jsk = Math.Round(Convert.ToDecimal(dt.Rows[li]["fdebit"]), 2).ToString().Trim();
                    ls_jjdc = Math.Round(Convert.ToDecimal(dt.Rows[li]["fdebit"]), 2).ToString().Trim();
                }
                else if (dt.Rows[li]["fdc"].ToString() == "C")
                {
                    ls_db = "贷方";
                    ls_jsk = Math.Round(Convert.ToDecimal(dt.Rows[li]["fcredit"]), 2).ToString().Trim();
                    ls_jjdc = Math.Round(Convert.ToDecimal(dt.Rows[li]["fcredit"]), 2).ToString().Trim();
                }
                DataRow ldr_voucher = ldt_voucher.NewRow();
                // MadeDate is the current date at export time, not MideVelParm.VoucherDate as in
                // the template path.
                ldr_voucher["MadeDate"] = System.DateTime.Now.ToString("yyyy-MM-dd");
                // A fixed voucher type is written for every row, whatever the row's fgroup holds.
                ldr_voucher["DocType"] = "记账凭证";
                // Same four-digit cut as the template path: fnum '42' gives '000042' and then
                // '0042'.
                ldr_voucher["DocCode"] = ls_num.Substring(ls_num.Length - 4, 4);
                ldr_voucher["Summary"] = dt.Rows[li]["fexp"].ToString().Trim();
                ldr_voucher["accountCode"] = ls_code;
                ldr_voucher["accountName"] = ls_name;
                ldr_voucher["currency"] = "人民币";
                ldr_voucher["Direction"] = ls_db;
                ldr_voucher["OrigAmount"] = ls_jsk;
                ldr_voucher["Amount"] = ls_jjdc;
                // BizNo gets the untrimmed summary, as column 19 does in the template path.
                ldr_voucher["BizNo"] = dt.Rows[li]["fexp"].ToString();
                ldr_voucher["BizDate"] = Convert.ToDateTime(dt.Rows[li]["fdate"]).ToString("yyyy-MM-dd");

                // Three slots per row; a later slot that maps to the same fields overwrites an
                // earlier one.
                for (int i = 1; i <= 3; i++)
                {
                    ls_clsid_cust = dt.Rows[li]["fclsname" + i.ToString()].ToString().Trim();
                    ls_objid_cust = dt.Rows[li]["fobjid" + i.ToString()].ToString().Trim();
                    ls_objname_cust = dt.Rows[li]["fobjname" + i.ToString()].ToString().Trim();
                    // Types 01 and 02 go to the customer fields and types 03 and 04 to the
                    // department fields, as in columns 26–29 of the template path.
                    if (ls_clsid_cust == ls_text_dept || ls_clsid_cust == ls_text_per)//部门、个人
                    {
                        ldr_voucher["AuxAccCustomerCode"] = ls_objid_cust;
                        ldr_voucher["AuxAccCustomerName"] = ls_objname_cust;
                    }
                    else if (ls_clsid_cust == ls_text_cust || ls_clsid_cust == ls_text_supp)//客户、供应商
                    {
                        ldr_voucher["AuxAccDepartmentCode"] = ls_objid_cust;
                        ldr_voucher["AuxAccDepartmentName"] = ls_objname_cust;
                    }
                    else if (ls_clsid_cust == "类别")//类别
                    {
                        // The literal category name '类别' fills the first extended auxiliary pair,
                        // matching template columns 36 and 37.
                        ldr_voucher["Exauxacc1Code"] = ls_objid_cust;
                        ldr_voucher["Exauxacc1Name"] = ls_objname_cust;
                    }
                }
                ldt_voucher.Rows.Add(ldr_voucher);
            }
            // ExportFile's result maps to 1 for true and -1 for false.
            if (ExportFile(ldt_voucher))
                return 1;
            else
                return -1;
        } 
    }
}
