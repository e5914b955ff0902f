/*
 * Exports the voucher lines shown in a DataGridView into a copy of an Excel template laid out in a
 * different column scheme. Export resets headflag and passes the grid as a DataTable to
 * Interface_File_Yxc, which builds the output path and shows the outcome. writeexcel_kdc_Yxc opens
 * the template in a hidden Excel instance and writes one row per voucher line. It places each
 * auxiliary item's code and name in a column pair chosen by its type label, then saves the
 * workbook under the new name. Subject names and type labels are loaded once before the loop.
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
    /// 金蝶云星辰
    /// </summary>
    public class KingCloud_Yxc : GalbeDorlass
    {
        public static string FinanceType = "金蝶云星辰*KingCloud_Yxc";

        /// <summary>
        /// 导出
        /// </summary>
        /// <returns></returns>
        public override bool Export(DataGridView dgv)
        {
            // headflag is an inherited field, reset here before each export.
            headflag = "0";
            // Errors are shown inside Interface_File_Yxc, so this returns true even when nothing
            // was written.
            Interface_File_Yxc(GetDgvToTable(dgv));
            return true;
        }

        /// <summary>
        /// 导出为EXCEL文
        /// </summary>
        /// <returns></returns>
        public void Interface_File_Yxc(DataTable dt)
        {
            string sas_msg = "", sfile = "";
            // The parts are concatenated directly, so FilePath needs its trailing separator and
            // FileType its dot. Only the extension is lowercased.
            sfile = MideVelParm.FilePath + MideVelParm.FileName + MideVelParm.FileType.ToLower();
            try
            {
                // 1 means saved, and -1 means a missing template with the reason in sas_msg.
                // Thrown errors, such as a failed subject lookup, land in the catch below.
                if (writeexcel_kdc_Yxc(dt, sfile, ref sas_msg) == 1)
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
        /// 金蝶云星辰数据写入Excel模版
        /// </summary>
        /// <returns></returns>
        public int writeexcel_kdc_Yxc(DataTable dt, string sfile, ref string as_msg)
        {
            string sFilePath;
            string sErrMsg = "";

            string sProcode = "", sSubject_Code = "", sSubject_Name = "", voucherno = "", clsid = "", objid = "", objname = "";
            // Rows are incremented before writing, so the first voucher line goes to row 4 and
            // template rows 1 to 3 stay as they are.
            int j = 3;
            decimal jine = 0;
            // Any other InterfaceType skips all work and still returns 1, which the caller reports
            // as success.
            if (MideVelParm.InterfaceType == "金蝶云星辰")
            {
                sFilePath = System.Environment.CurrentDirectory + "\\金蝶云星辰凭证引入引出模板.xlsx";
                if (!File.Exists(sFilePath))
                {
                    as_msg = "模版文件不存在!";
                    return -1;
                }
                DataTable dtAccList = MideVelDao.GetSheetBaseConfig("%", "05", ref sErrMsg);
                string sPid_VoucherCustomer = "";
                string sPid_VoucherSupplier = "";
                string sPid_VoucherStaff = "";
                string sPid_VoucherInventory = "";
                string sPid_VoucherDepartment = "";
                string sHterm = "";
                string sDusercode = "";
                string sDfullname = "";
                // The id-to-label mapping here is 01 customer, 02 supplier, 03 department, 04
                // staff, 05 inventory. An id with no row leaves its label empty.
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
                    sPid_VoucherDepartment = dr[0]["protype_voucher"].ToString().Trim();
                }
                dr = dtPro.Select("ProType_id = '04'");
                if (dr.ToList().Count > 0)
                {
                    sPid_VoucherStaff = dr[0]["protype_voucher"].ToString().Trim();
                }
                dr = dtPro.Select("ProType_id = '05'");
                if (dr.ToList().Count > 0)
                {
                    sPid_VoucherInventory = dr[0]["protype_voucher"].ToString().Trim();
                }
                Microsoft.Office.Interop.Excel.Application oExcel = null;
                // Creates the hidden Excel instance through COM. Disabled alerts let SaveAs
                // replace an existing file without a prompt.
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
                oWB = (Microsoft.Office.Interop.Excel.Workbook)(oExcel.Workbooks.Open(sFilePath, Type.Missing, false, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing));
                // The worksheet is looked up by the name 'sheet1'. If the template has no sheet of
                // that name, the lookup throws and the finally block still closes Excel.
                oSheet = (Microsoft.Office.Interop.Excel.Worksheet)oWB.Sheets["sheet1"];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    j = j + 1;
                    oSheet.Cells[j, 1] = MideVelParm.VoucherDate;
                    oSheet.Cells[j, 2] = dt.Rows[i]["fgroup"].ToString().Trim();
                    voucherno = dt.Rows[i]["fnum"].ToString().Trim();
                    oSheet.Cells[j, 3] = voucherno;
                    oSheet.Cells[j, 4] = "";//备注
                    oSheet.Cells[j, 5] = dt.Rows[i]["fexp"].ToString().Trim();
                    //科目编号
                    sProcode = dt.Rows[i]["facctid"].ToString().Trim();
                    sSubject_Code = sProcode;
                    // Throws when no account matches facctid. The error ends the export through
                    // the caller's catch, after Excel has been closed.
                    sSubject_Name = dtAccList.Select("Subject_ID='" + sSubject_Code + "'")[0]["Subject_Name"].ToString().Trim();
                    // The apostrophe keeps the subject code as text so leading zeros are not lost.
                    oSheet.Cells[j, 6] = "'" + sSubject_Code;
                    oSheet.Cells[j, 7] = sSubject_Name;
                    oSheet.Cells[j, 8] = 0;//原币进账金额
                    oSheet.Cells[j, 9] = "";
                    oSheet.Cells[j, 10] = 0;//数量
                    oSheet.Cells[j, 11] = "CNY";
                    oSheet.Cells[j, 12] = "人民币";
                    oSheet.Cells[j, 13] = 1;
                    // For RO sheets with DisplayAmt YES the amounts are negated, e.g. fdebit 0 and
                    // fcredit 50 give -50, 0 and -50 in columns 14 to 16. Otherwise they give 50,
                    // 0 and 50. Column 14 is the sum of both sides.
                    if (MideVelParm.SheetType == "RO" && MideVelParm.DisplayAmt == "YES")
                    {
                        jine = -(Convert.ToDecimal(dt.Rows[i]["fcredit"]) + Convert.ToDecimal(dt.Rows[i]["fdebit"]));
                        oSheet.Cells[j, 14] = jine;//原币外币金额
                        oSheet.Cells[j, 15] = -Convert.ToDecimal(dt.Rows[i]["fdebit"]);//借，原币外币发生额
                        oSheet.Cells[j, 16] = -Convert.ToDecimal(dt.Rows[i]["fcredit"]);//贷，原币外币发生额
                    }
                    else
                    {
                        jine = Convert.ToDecimal(dt.Rows[i]["fcredit"]) + Convert.ToDecimal(dt.Rows[i]["fdebit"]);
                        oSheet.Cells[j, 14] = jine;//原币外币金额
                        oSheet.Cells[j, 15] = Convert.ToDecimal(dt.Rows[i]["fdebit"]);//借，原币外币发生额
                        oSheet.Cells[j, 16] = Convert.ToDecimal(dt.Rows[i]["fcredit"]);//贷，原币外币发生额
                    }
                    //辅助核算
                    for (int k = 1; k <= 3; k++)
                    {
                        // Each of the three slots is matched against the labels in order, and the
                        // first equal label picks the column pair. Two slots of one type write the
                        // same cells, so the later slot wins. An empty fclsname matches any label
                        // left empty because its ProType row was missing.
                        sHterm = dt.Rows[i]["fclsname" + k.ToString()].ToString().Trim();
                        sDusercode = dt.Rows[i]["fobjid" + k.ToString()].ToString().Trim();
                        sDfullname = dt.Rows[i]["fobjname" + k.ToString()].ToString().Trim();
                        if (sHterm == sPid_VoucherCustomer)
                        {
                            oSheet.Cells[j, 17] = sDusercode;
                            oSheet.Cells[j, 18] = sDfullname;
                        }
                        else if (sHterm == sPid_VoucherSupplier)
                        {
                            oSheet.Cells[j, 19] = sDusercode;
                            oSheet.Cells[j, 20] = sDfullname;
                        }
                        else if (sHterm == sPid_VoucherStaff)
                        {
                            oSheet.Cells[j, 21] = sDusercode;
                            oSheet.Cells[j, 22] = sDfullname;
                        }
                        else if (sHterm == sPid_VoucherDepartment)
                        {
                            // Department goes to columns 27–28 and inventory to 25–26. Columns
                            // 23–24 are never written.
                            oSheet.Cells[j, 27] = sDusercode;
                            oSheet.Cells[j, 28] = sDfullname;
                        }
                        else if (sHterm == sPid_VoucherInventory)
                        {
                            oSheet.Cells[j, 25] = sDusercode;
                            oSheet.Cells[j, 26] = sDfullname;

                        }
                    }
                }
                // Saves the filled copy under sfile. The template file is left unchanged because
                // the finally block closes it without saving.
                oWB.SaveAs(sfile, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                }
                finally
                {
                    // Runs whether the loop succeeds or throws, so the Excel instance is always
                    // told to quit.
                    if (oWB != null) oWB.Close(false, Type.Missing, Type.Missing);
                    oExcel.Quit();
                }
            }
            return 1;
        }
    }
}
