/*
 * Exports the voucher lines shown in a DataGridView into a copy of an Excel template. Export turns
 * the grid into a DataTable, Interface_File_Kdc_150 builds the output path and shows the result in
 * a message box, and writeexcel_kdc_151 drives Excel through COM to fill one sheet row per voucher
 * line and save the workbook under the new name. Subject names come from the account configuration
 * table, and auxiliary-item labels come from the project type list. Both are loaded once before
 * the row loop.
 */
using System;
using System.Linq;
using System.Data;
using System.IO;
using System.Windows.Forms;
using midevel;

namespace midevel.GalreBex
{
    /// <summary>
    ///金蝶专业版V15.1
    /// </summary>
    public class KingCPro_v151 : GalbeDorlass
    {
        /// <summary>
        /// Holds a display name and the class name, separated by '*'.
        /// </summary>
        public static string FinanceType = "金蝶云专业版V15.1*KingCPro_v151";

        /// <summary>
        /// 导出
        /// </summary>
        /// <returns></returns>
        public override bool Export(DataGridView dgv)
        {
            // Failures never reach the caller because Interface_File_Kdc_150 shows them in a
            // message box, so this returns true in every case.
            Interface_File_Kdc_150(GetDgvToTable(dgv));
            return true;
        }

        /// <summary>
        /// 导出为EXCEL文
        /// </summary>
        /// <returns></returns>
        public void Interface_File_Kdc_150(DataTable dt)
        {
            string sas_msg = "", sfile = "";
            // The parts are joined with no separator, so FilePath must already end with one and
            // FileType must carry any dot, e.g. 'D:\out\' + 'v01' + '.XLS' gives 'D:\out\v01.xls'.
            sfile = MideVelParm.FilePath + MideVelParm.FileName + MideVelParm.FileType.ToLower();
            try
            {
                // A return of 1 means the workbook was saved, and -1 means a check failed with the
                // reason in sas_msg. Exceptions from Excel or from a failed subject lookup are
                // caught below.
                if (writeexcel_kdc_151(dt, sfile, ref sas_msg) == 1)
                {
                    MessageBox.Show("接口文件名为：" + sfile + "\n\n接口文件生成成功！", "提示信息");
                }
                else
                {
                    MessageBox.Show("凭证信息写入模版失败,错误信息为:" + sas_msg, "提示信息");
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("凭证信息写入模版失败,错误信息为:" + e.Message, "提示信息");
            }
        }

        /// <summary>
        /// 金蝶云专业版V15.1数据写入Excel模版
        /// </summary>
        /// <returns></returns>
        public int writeexcel_kdc_151(DataTable dt, string sfile, ref string as_msg)
        {
            string sFilePath;
            string sErrMsg = "";

            string sProcode = "", sSubject_Code = "", sSubject_Name = "", voucherno = "", clsid = "", objid = "", objname = "", vouchernotemp = "";
            // j is the sheet row and is incremented before each write, so data starts at row 2 and
            // row 1 of the template is left untouched. jsh counts the lines within one voucher.
            int j = 1;
            int jsh = 0;
            decimal jine = 0;
            // For any other InterfaceType nothing is opened or written, and 1 is still returned,
            // so the caller reports success.
            if (MideVelParm.InterfaceType == "金蝶云专业版V15.1")
            {
                sFilePath = System.Environment.CurrentDirectory + "\\金蝶云专业版151凭证模板.xls";
                if (!File.Exists(sFilePath))
                {
                    as_msg = "模版文件不存在!";
                    return -1;
                }
                // Loaded once and searched for each row by Subject_ID to supply the subject name.
                DataTable dtAccList = MideVelDao.GetSheetBaseConfig("%", "05", ref sErrMsg);
                string sPid_VoucherCustomer = "";
                string sPid_VoucherSupplier = "";
                string sPid_VoucherDepartment = "";
                string sPid_VoucherInventory = "";
                string sPid_VoucherStaff = "";
                string sHterm = "";
                string sDusercode = "";
                string sDfullname = "";
                string sRemark = "";
                // The ProType_id rows map to the labels used in the fclsname columns: 01 customer,
                // 02 supplier, 03 inventory, 04 department, 05 staff. A missing row leaves its
                // label empty.
                DataTable dtPro = MideVelDao.GetProjectTypeList(ref sErrMsg);
                DataRow[] dr = dtPro.Select("ProType_id = '01'");
                if (dr.ToList().Count > 0)
                {
                    sPid_VoucherCustomer = dr[0]["protype_voucher"].ToString().Trim();
                }
                dr = dtPro.Select("ProType_id = '02'");
                if (dr.ToList().Count > 0)
                {
                    sPid_VoucherSupplier = dr[0]["protype_voucher"].ToString().Trim();
                }
                dr = dtPro.Select("ProType_id = '03'");
                if (dr.ToList().Count > 0)
                {
                    sPid_VoucherInventory = dr[0]["protype_voucher"].ToString().Trim();
                }
                dr = dtPro.Select("ProType_id = '04'");
                if (dr.ToList().Count > 0)
                {
                    sPid_VoucherDepartment = dr[0]["protype_voucher"].ToString().Trim();
                }
                dr = dtPro.Select("ProType_id = '05'");
                if (dr.ToList().Count > 0)
                {
                    sPid_VoucherStaff = dr[0]["protype_voucher"].ToString().Trim();
                }
                Microsoft.Office.Interop.Excel.Application oExcel = null;
                // Starts a hidden Excel instance from a fixed COM class id. Alerts are turned off
                // so SaveAs can overwrite an existing output file without prompting.
                oExcel = (Microsoft.Office.Interop.Excel.Application)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046")));
                oExcel.Visible = false;
                oExcel.DisplayAlerts = false;
                oExcel.AlertBeforeOverwriting = false;
                if (oExcel == null)
                {
                    as_msg = "创建连接Excel应用失败！";
                    return -1;
                }
                Microsoft.Office.Interop.Excel.Workbook oWB = null;
                Microsoft.Office.Interop.Excel.Worksheet oSheet = null;
                try
                {
                // The template itself is opened. The finally block closes it without saving, so
                // its own file keeps its content.
                oWB = (Microsoft.Office.Interop.Excel.Workbook)(oExcel.Workbooks.Open(sFilePath, Type.Missing, false, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing));
                oSheet = (Microsoft.Office.Interop.Excel.Worksheet)oWB.Sheets["page1"];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    j = j + 1;
                    oSheet.Cells[j, 1] = MideVelParm.VoucherDate;//日期
                    // The year is the first four characters of VoucherDate parsed as an integer. A
                    // shorter or non-numeric value throws and ends the export.
                    oSheet.Cells[j, 2] = Convert.ToInt32(MideVelParm.VoucherDate.Substring(0, 4));//年份
                    oSheet.Cells[j, 3] = dt.Rows[i]["fperiod"];//期间
                    oSheet.Cells[j, 4] = dt.Rows[i]["fgroup"].ToString().Trim();//凭证字
                    voucherno = dt.Rows[i]["fnum"].ToString().Trim();
                    oSheet.Cells[j, 5] = voucherno;//凭证号
                    //科目编号
                    sProcode = dt.Rows[i]["facctid"].ToString().Trim();
                    sSubject_Code = sProcode;
                    // Indexing [0] throws when no account has this Subject_ID. The exception
                    // passes through the finally block, which closes Excel, and reaches the
                    // caller's catch.
                    sSubject_Name = dtAccList.Select("Subject_ID='" + sSubject_Code + "'")[0]["Subject_Name"].ToString().Trim();
                    // The leading apostrophe makes Excel keep the code as text, so leading zeros
                    // survive.
                    oSheet.Cells[j, 6] = "'" + sSubject_Code;//科目代码
                    oSheet.Cells[j, 7] = sSubject_Name;//科目名称
                    oSheet.Cells[j, 8] = "RMB";//币别
                    oSheet.Cells[j, 9] = "人民币";//币名
                    // For RO sheets with DisplayAmt YES every amount is negated. E.g. fdebit 100
                    // and fcredit 0 write -100, -100 and 0 to columns 10 to 12; otherwise they
                    // write 100, 100 and 0. Column 10 is the sum of both sides.
                    if (MideVelParm.SheetType == "RO" && MideVelParm.DisplayAmt == "YES")
                    {
                        jine = -(Convert.ToDecimal(dt.Rows[i]["fcredit"]) + Convert.ToDecimal(dt.Rows[i]["fdebit"]));
                        oSheet.Cells[j, 10] = jine;//原币外币金额
                        oSheet.Cells[j, 11] = -Convert.ToDecimal(dt.Rows[i]["fdebit"]);//借，原币外币发生额
                        oSheet.Cells[j, 12] = -Convert.ToDecimal(dt.Rows[i]["fcredit"]);//贷，原币外币发生额
                    }
                    else
                    {
                        jine = Convert.ToDecimal(dt.Rows[i]["fcredit"]) + Convert.ToDecimal(dt.Rows[i]["fdebit"]);
                        oSheet.Cells[j, 10] = jine;//原币外币金额
                        oSheet.Cells[j, 11] = Convert.ToDecimal(dt.Rows[i]["fdebit"]);//借，原币外币发生额
                        oSheet.Cells[j, 12] = Convert.ToDecimal(dt.Rows[i]["fcredit"]);//贷，原币外币发生额
                    }
                    oSheet.Cells[j, 13] = dt.Rows[i]["fprepare"].ToString().Trim();//制单
                    oSheet.Cells[j, 14] = "";//制证：制单人
                    oSheet.Cells[j, 15] = "";//复核
                    oSheet.Cells[j, 16] = "";//记账人
                    oSheet.Cells[j, 17] = "";//出纳人
                    oSheet.Cells[j, 18] = "*";//附件张数
                    oSheet.Cells[j, 19] = "";//结算方式
                    oSheet.Cells[j, 20] = dt.Rows[i]["fexp"].ToString().Trim();//摘要
                    oSheet.Cells[j, 21] = 0;//最小单位数量
                    oSheet.Cells[j, 22] = "";//结算号
                    oSheet.Cells[j, 23] = 0;//汇率
                    oSheet.Cells[j, 24] = "";//结算日期
                    oSheet.Cells[j, 25] = System.DateTime.Now.ToString("yyyy-MM-dd");//审核日期
                    oSheet.Cells[j, 26] = "";//账簿名
                    oSheet.Cells[j, 27] = 0;//借，原辅币金额
                    // Zero-based index of the source row.
                    oSheet.Cells[j, 28] = i;
                    oSheet.Cells[j, 29] = "";//自定义外币1
                    oSheet.Cells[j, 30] = "";//自定义外币2
                    oSheet.Cells[j, 31] = 1;//分录序号
                    // The count restarts at 0 when fnum differs from the previous row and rises
                    // while fnum repeats, e.g. fnum A, A, B gives 0, 1, 0. Lines of one voucher
                    // must be adjacent in dt to share one sequence.
                    if (vouchernotemp == "" || vouchernotemp != voucherno)
                    {
                        jsh = 0;
                    }
                    else if (vouchernotemp != "" && vouchernotemp == voucherno)
                    {
                        jsh = jsh + 1;
                    }
                    vouchernotemp = voucherno;
                    oSheet.Cells[j, 32] = jsh;//原币序号
                    sRemark = "";
                    // Each of the three auxiliary slots is added only when its fclsname equals the
                    // configured label and that label is exactly the fixed text in the test. A
                    // label with any other wording adds nothing.
                    for (int k = 1; k <= 3; k++)
                    {
                        sHterm = dt.Rows[i]["fclsname" + k.ToString()].ToString().Trim();
                        sDusercode = dt.Rows[i]["fobjid" + k.ToString()].ToString().Trim();
                        sDfullname = dt.Rows[i]["fobjname" + k.ToString()].ToString().Trim();
                        //辅助核算
                        if (sHterm == sPid_VoucherCustomer && sPid_VoucherCustomer == "客户")
                        {
                            sRemark = sRemark + "||客户---" + sDusercode + "---" + sDfullname;
                        }
                        else if (sHterm == sPid_VoucherSupplier && sPid_VoucherSupplier == "供应商")
                        {
                            sRemark = sRemark + "||供应商---" + sDusercode + "---" + sDfullname;
                        }
                        else if (sHterm == sPid_VoucherDepartment && sPid_VoucherDepartment == "部门")
                        {
                            sRemark = sRemark + "||部门---" + sDusercode + "---" + sDfullname;
                        }
                        else if (sHterm == sPid_VoucherInventory && sPid_VoucherInventory == "仓库")
                        {
                            sRemark = sRemark + "||仓库---" + sDusercode + "---" + sDfullname;
                        }
                        else if (sHterm == sPid_VoucherStaff && sPid_VoucherStaff == "类别")
                        {
                            sRemark = sRemark + "||类别---" + sDusercode + "---" + sDfullname;
                        }
                    }
                    // Strips the '||' before the first segment, e.g. two matches give
                    // '客户---C01---N1||部门---D02---N2'. An empty remark stays empty.
                    if (sRemark.Length > 2) { sRemark = sRemark.Substring(2, sRemark.Length - 2); }
                    oSheet.Cells[j, 33] = sRemark;//核算项目
                    oSheet.Cells[j, 34] = 0;//凭证模板分录行数
                    oSheet.Cells[j, 35] = "";//审核人
                    oSheet.Cells[j, 36] = "";//结算单位
                }
                // Writes the filled workbook under sfile, overwriting any existing file because
                // alerts are off.
                oWB.SaveAs(sfile, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                }
                finally
                {
                    // Runs on success and on failure, so the Excel instance is shut down either
                    // way.
                    if (oWB != null) oWB.Close(false, Type.Missing, Type.Missing);
                    oExcel.Quit();
                }
            }
            return 1;
        }
    }
}
