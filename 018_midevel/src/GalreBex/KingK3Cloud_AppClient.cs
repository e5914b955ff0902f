/*
 * Fills a copy of an Excel voucher template with accounting entries taken from a DataGridView.
 * CreateGridView lays out the grid columns, and WriteExcel_K3Cloud later reads them by name.
 * Export turns the grid into a DataTable and hands it to Interface_File_K3Cloud, which builds the
 * output path and reports the result in a message box. WriteExcel_K3Cloud looks up account names
 * and project type names through MideVelDao, then drives Excel through COM to write one sheet row
 * per entry, sorted by date. It writes the voucher header columns only on the first entry of each
 * voucher number, and it quits and releases Excel in a finally block.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Data;

using Microsoft.Office.Interop.Excel;


namespace midevel.GalreBex
{
    public class KingK3Cloud_AppClient : GalbeDorlass
    {
        /// <summary>
        /// The text before the asterisk is the same string that WriteExcel_K3Cloud compares
        /// MideVelParm.InterfaceType against before it writes anything.
        /// </summary>
        public static string FinanceType = "金蝶K3Cloud_V6.0使用*KingK3Cloud_AppClient";
        /// <summary>
        /// Always reports true: a failed template write is turned into a message string inside
        /// Interface_File_K3Cloud, and that message is shown but not returned.
        /// </summary>
        public override bool Export(DataGridView dgv)
        {
            // The table must hold the columns the writer reads by name: fdate, fnum, fgroup,
            // facctid, fexp, fdebit, fcredit and fclsname, fobjid and fobjname for levels 1 to 3.
            // A missing one throws during the row lookup, and nothing here catches exceptions from
            // the conversion or from Excel.
            Interface_File_K3Cloud(GetDgvToTable(dgv));
            return true;
        }

        public override bool CreateGridView(ref DataGridView dgv)
        {
            // These names are the keys WriteExcel_K3Cloud uses in dt.Rows[i][...], so renaming a
            // column here breaks the lookup there.
            string[] cols = { 
                   "fdate",
                    "ftransdate",
                    "fperiod",
                    "fgroup",
                    "fnum",
                    "fentryid",
                    "fexp",
                    "facctid",
                    "fclsname1",
                    "fobjid1",
                    "fobjname1",
                    "fclsname2",
                    "fobjid2",
                    "fobjname2",
                    "fclsname3",
                    "fobjid3",
                    "fobjname3",
                    "fclsname4",
                    "fobjid4",
                    "fobjname4",
                    "fclsname5",
                    "fobjid5",
                    "fobjname5",
                    "fclsname6",
                    "fobjid6",
                    "fobjname6",
                    "fclsname7",
                    "fobjid7",
                    "fobjname7",
                    "fclsname8",
                    "fobjid8",
                    "fobjname8",
                    "fclsname9",
                    "fobjid9",
                    "fobjname9",
                    "fclsname10",
                    "fobjid10",
                    "fobjname10",
                    "fclsname11",
                    "fobjid11",
                    "fobjname11",
                    "fclsname12",
                    "fobjid12",
                    "fobjname12",
                    "fclsname13",
                    "fobjid13",
                    "fobjname13",
                    "fclsname14",
                    "fobjid14",
                    "fobjname14",
                    "fclsname15",
                    "fobjid15",
                    "fobjname15",
                    "ftransid",
                    "fcyid",
                    "fexchrate",
                    "fdc",
                    "ffcyamt",
                    "fqty",
                    "fprice",
                    "fdebit",
                    "fcredit",
                    "fsettlcode",
                    "fsettleno",
                    "fprepare",
                    "fpay",
                    "fcash",
                    "fposter",
                    "fchecker",
                    "fattchment",
                    "fposted",
                    "fmodule",
                    "fdeleted",
                    "fserialno",
                    "funitname",
                    "freference",
                    "fcashflow",
                    "fhandler",
                    "fexrttype"};

            CreateDGVColumn(ref dgv, cols);

            return false;
        }

        /// <summary>
        /// Only a return of 1 shows the success box. On any other result errMsg gets a prefix and
        /// is shown to the user.
        /// </summary>
        public void Interface_File_K3Cloud(System.Data.DataTable dt)
        {
            string errMsg = "";
            // No separator is added between the folder and the file name, so FilePath must end
            // with one: FilePath "out\" and FileName "v1" give "out\v1.xls".
            string strDatFile = MideVelParm.FilePath + MideVelParm.FileName + ".xls";
            MideVelIniFile objconfig = new MideVelIniFile(Environment.CurrentDirectory + "\\MideVel.ini");

            // The writer returns -1 only for a missing template. Exceptions raised inside Excel
            // are not turned into -1, so they leave this method instead of reaching the else
            // branch.
            if (WriteExcel_K3Cloud(dt, strDatFile, ref errMsg) == 1)
            {
                MessageBox.Show("接口文件名为：" + strDatFile + "\n\n接口文件生成成功！", "提示信息");
            }
            else
            {
                errMsg = "凭证信息写入模版失败,错误信息为:" + errMsg;
                MessageBox.Show(errMsg, "提示信息");
            }
        }

        // 写入K3Cloudv 6.0模板；
        private int WriteExcel_K3Cloud(System.Data.DataTable dt, string as_file_name, ref string as_msg)
        {
            string strOrgTemPath;
            string msg = "";
            string strFirstAcctID = "";
            string strAcctName = "";
            string strNewNum = "";
            string strOldNum = "";
            string strDetailUnitCheckName = ""; // 项目核算类型对应的核算名称；
            // This is the entry number inside the current voucher. It restarts at 1 whenever the
            // voucher number changes.
            int iVouNo = 1;
            // The row counter is raised before each write, so the first entry lands on sheet row 3
            // and rows 1 and 2 keep what the template holds.
            int iRow = 2;
            if (MideVelParm.InterfaceType == "金蝶K3Cloud_V6.0使用")
            {
                // 1.判定模板文件是否存在；
                strOrgTemPath = Environment.CurrentDirectory + "\\金蝶K3Cloud6.0模板.xls";
                // The template is opened in place and later saved under the output name, so the
                // template file itself is left unchanged for the next run.
                if (!File.Exists(strOrgTemPath))
                {
                    as_msg = "模版文件【金蝶K3Cloud6.0模板.xls】不存在!";
                    return -1;
                }

                // 获取财务科目对照表；
                System.Data.DataTable dtFinSub = MideVelDao.GetSheetBaseConfig("%", "05", ref msg);

                //项目类别对应的金蝶辅助核算项目（部门，职员，客户，供应商；把相关的项目信息都放到下面）
                string strDeptPro = "";
                string strEmpPro = "";
                string strCustomerPro = "";
                string strSupplierPro = "";
                string strClsName = "";
                string strObjID = "";
                string strObjName = "";
                // 后台管理--》核算项目类型；
                System.Data.DataTable dtProjectType = MideVelDao.GetProjectTypeList(ref msg);
                // Each of the four type ids yields the class name that the fclsname values are
                // compared with below. Only the first matching row is used, and an id with no row
                // leaves its string empty.
                var rows = dtProjectType.Select("ProType_id = '01'");
                if (rows.ToList().Count > 0)
                {
                    strDeptPro = rows[0]["protype_voucher"].ToString().Trim();
                }

                rows = dtProjectType.Select("ProType_id = '02'");
                if (rows.ToList().Count > 0)
                {
                    strEmpPro = rows[0]["protype_voucher"].ToString().Trim();
                }

                rows = dtProjectType.Select("ProType_id = '03'");
                if (rows.ToList().Count > 0)
                {
                    strSupplierPro = rows[0]["protype_voucher"].ToString().Trim();
                }

                rows = dtProjectType.Select("ProType_id = '04'");
                if (rows.ToList().Count > 0)
                {
                    strCustomerPro = rows[0]["protype_voucher"].ToString().Trim();
                }


                // Excel runs hidden with alerts off, so SaveAs replaces an existing output file
                // without asking.
                Microsoft.Office.Interop.Excel.Application oXls = null;
                oXls = new Microsoft.Office.Interop.Excel.Application();
                oXls.Visible = false;
                oXls.DisplayAlerts = false;            // 不警示；
                oXls.AlertBeforeOverwriting = false;
                if (oXls == null)
                {
                    as_msg = "创建连接Excel应用失败！";
                    return -1;
                }

                // 打开模板文件；
                Microsoft.Office.Interop.Excel.Workbook myBook = null;
                Microsoft.Office.Interop.Excel.Worksheet myBktFirst = null;
                try
                {
                // The third argument is ReadOnly=false, so the workbook opens as writable.
                myBook = oXls.Workbooks.Open(strOrgTemPath, Type.Missing, false, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);

                // 获取凭证单据头sheet
                myBktFirst = myBook.Sheets["凭证#单据头(FBillHead)"] as Microsoft.Office.Interop.Excel.Worksheet;
                //--------------------------开始：处理数据-----------------------
                DataView tmp_view = dt.DefaultView;
                // Setting Sort also changes the DefaultView of the caller's table. ToTable returns
                // a new sorted table, and the loop works on that copy.
                tmp_view.Sort = "fdate Asc";
                dt = tmp_view.ToTable();
                // Entry numbering depends on rows of the same voucher number being adjacent after
                // the date sort. For fnum values 5, 5, 7, 5 the entry ids are 1, 2, 1, 1, and
                // header columns are written three times.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    //========基础数据获取==========
                    iRow = iRow + 1;
                    strFirstAcctID = dt.Rows[i]["facctid"].ToString().Trim();
                    // An account missing from the mapping table still exports, with an empty
                    // account name.
                    rows = dtFinSub.Select("Subject_ID='" + strFirstAcctID + "'");
                    strAcctName = rows.Length > 0 ? rows[0]["Subject_Name"].ToString().Trim() : "";  // 后台财务科目对照表；
                    strNewNum = dt.Rows[i]["fnum"].ToString().Trim();//凭证号
                    // The else-if branch is the only case left, so the entry number goes up
                    // exactly when fnum equals the previous row's fnum.
                    if (strOldNum == "" || strOldNum != strNewNum)
                    {
                        iVouNo = 1;
                    }
                    else if (strOldNum != "" && strOldNum == strNewNum)
                    {
                        iVouNo = iVouNo + 1;//分录号 1，2，3
                    }
                    strOldNum = strNewNum;

                    //========基础数据获取End==========
                    if (iVouNo == 1)
                    {
                        // NextVoucherNum is read here and never advanced in this loop, so every
                        // header row gets the same six-digit text. For example, 42 becomes
                        // "000042".
                        myBktFirst.Cells[iRow, 1] = MideVelParm.NextVoucherNum.ToString("000000");
                        myBktFirst.Cells[iRow, 2] = MideVelParm.KeeZp;       // 账簿编号
                        myBktFirst.Cells[iRow, 3] = "";                                                // 凭证名称
                        // Convert.ToDateTime throws on a DBNull or unparseable fdate, which ends
                        // the export with Excel quit by the finally block.
                        myBktFirst.Cells[iRow, 4] = Convert.ToDateTime(dt.Rows[i]["fdate"]).ToString("yyyy-MM-dd");
                        myBktFirst.Cells[iRow, 5] = dt.Rows[i]["fgroup"].ToString().Trim();// 凭证字
                        myBktFirst.Cells[iRow, 6] = "";
                        myBktFirst.Cells[iRow, 7] = strNewNum;  //凭证号
                        myBktFirst.Cells[iRow, 8] = "false";  // 调整期；
                        myBktFirst.Cells[iRow, 9] = "PRE001";
                        myBktFirst.Cells[iRow, 10] = "人民币";
                        myBktFirst.Cells[iRow, 11] = MideVelParm.KeeHszj;
                        myBktFirst.Cells[iRow, 12] = "";                                               // 期间
                        // This column takes the run date, not the entry's fdate.
                        myBktFirst.Cells[iRow, 13] = DateTime.Now.ToString("yyyy-MM-dd");    // 业务时间
                        myBktFirst.Cells[iRow, 14] = "";                                               // 过账人
                        myBktFirst.Cells[iRow, 15] = "false";                                          // 现金流量
                        myBktFirst.Cells[iRow, 16] = "false";                                          // 是否添加凭证摘要；
                        myBktFirst.Cells[iRow, 17] = "";                                               // 凭证摘要；
                        myBktFirst.Cells[iRow, 18] = "false";                                          // 已过账
                    }

                    // Columns from 19 onward are written for every entry. On continuation rows,
                    // header columns 1 to 18 stay as the template has them.
                    myBktFirst.Cells[iRow, 19] = "";
                    myBktFirst.Cells[iRow, 20] = iVouNo;   //分录id            

                    // 摘要等信息开始-----------
                    strDetailUnitCheckName = "";
                    // A later matching level overwrites an earlier one. If level 1 is a customer
                    // "A" and level 3 is a supplier "B", the summary uses "B".
                    for (int j = 1; j <= 3; j++)  // 取前3个辅助项目中的客户或供应商名称；
                    {
                        strClsName = dt.Rows[i]["fclsname" + j.ToString()].ToString().Trim();
                        strObjID = dt.Rows[i]["fobjid" + j.ToString()].ToString().Trim();
                        strObjName = dt.Rows[i]["fobjname" + j.ToString()].ToString().Trim();
                        if (strClsName == strCustomerPro || strClsName == strSupplierPro)
                        {
                            strDetailUnitCheckName = strObjName;
                        }
                    }
                    // The date text, the unit name and fexp are joined with no separator, for
                    // example "yyyy-MM-dd" followed by "B" and then "Rent".
                    myBktFirst.Cells[iRow, 21] = (Convert.ToDateTime(dt.Rows[i]["fdate"]).ToString("yyyy-MM-dd")) + strDetailUnitCheckName + dt.Rows[i]["fexp"].ToString().Trim(); // 摘要；

                    myBktFirst.Cells[iRow, 22] = strFirstAcctID; // 科目代码；
                    myBktFirst.Cells[iRow, 23] = strAcctName;// 科目名称
                    myBktFirst.Cells[iRow, 24] = "";
                    myBktFirst.Cells[iRow, 25] = "";
                    myBktFirst.Cells[iRow, 26] = "";
                    myBktFirst.Cells[iRow, 27] = "";
                    myBktFirst.Cells[iRow, 28] = "";
                    myBktFirst.Cells[iRow, 29] = "";
                    myBktFirst.Cells[iRow, 30] = "";
                    myBktFirst.Cells[iRow, 31] = "";
                    myBktFirst.Cells[iRow, 32] = "";
                    myBktFirst.Cells[iRow, 33] = "";

                    // 核算项目开始（部门，职员，供应商，客户在这里）
                    // 1-3都有可能是部门，职员，客户，供应商，现在只看前三层，三层以内没有相关项目就获取不到；
                    for (int j = 1; j <= 3; j++)
                    {
                        // Columns 34 to 39 are never cleared. For a class with no matching level
                        // among 1 to 3, those cells keep whatever the template row holds.
                        strClsName = dt.Rows[i]["fclsname" + j.ToString()].ToString().Trim();
                        strObjID = dt.Rows[i]["fobjid" + j.ToString()].ToString().Trim();
                        strObjName = dt.Rows[i]["fobjname" + j.ToString()].ToString().Trim();
                        // An employee lands in columns 34/35 and a department in columns 36/37.
                        // When more than one level matches, later levels overwrite earlier ones.
                        if (strClsName == strEmpPro)  // 职员；
                        {
                            myBktFirst.Cells[iRow, 34] = strObjID;
                            myBktFirst.Cells[iRow, 35] = strObjName;
                        }
                        else if (strClsName == strDeptPro)
                        {
                            myBktFirst.Cells[iRow, 36] = strObjID;
                            myBktFirst.Cells[iRow, 37] = strObjName;
                        }
                        else if (strClsName == strCustomerPro || strClsName == strSupplierPro) // 客户或供应商；
                        {
                            // Customers and suppliers share columns 38 and 39, and the same
                            // last-match rule applies as in the summary loop above.
                            myBktFirst.Cells[iRow, 38] = strObjID;
                            myBktFirst.Cells[iRow, 39] = strObjName;
                        }
                    }
                    //核算项目End---------------

                    myBktFirst.Cells[iRow, 40] = "PRE001";  // 币别代码
                    // Currency, rate type and rate are written as fixed values on every row,
                    // whatever the grid's fcyid or fexchrate hold.
                    myBktFirst.Cells[iRow, 41] = "人民币";   // 币别名称
                    myBktFirst.Cells[iRow, 42] = "HLTX01_SYS";             // 汇率类型
                    myBktFirst.Cells[iRow, 43] = "固定汇率";                // 汇率类型名称
                    myBktFirst.Cells[iRow, 44] = "1";                                // 汇率

                    myBktFirst.Cells[iRow, 45] = "";
                    myBktFirst.Cells[iRow, 46] = "";
                    myBktFirst.Cells[iRow, 47] = "";
                    myBktFirst.Cells[iRow, 48] = "";

                    // The original-currency column takes debit plus credit and the local amount
                    // column takes the debit, rounded to 2 places, for example 12.345 becomes 12.34
                    // with the default banker's rounding. The credit also goes into column 51. A
                    // DBNull amount throws here.
                    myBktFirst.Cells[iRow, 49] = Math.Round(Convert.ToDecimal(dt.Rows[i]["fdebit"]) + Convert.ToDecimal(dt.Rows[i]["fcredit"]), 2).ToString().Trim();  //原币金额
                    myBktFirst.Cells[iRow, 50] = Math.Round(Convert.ToDecimal(dt.Rows[i]["fdebit"]), 2).ToString().Trim(); // 本位币金额
                    myBktFirst.Cells[iRow, 51] = Math.Round(Convert.ToDecimal(dt.Rows[i]["fcredit"]), 2).ToString(); // 贷方
                    myBktFirst.Cells[iRow, 52] = "true";  //允许核算项目不成功也能可保存为草稿
                }
                //--------------------------End：处理数据-----------------------
                // 保存新的模版数据；
                myBook.SaveAs(as_file_name,
                    Type.Missing,
                    Type.Missing,
                    Type.Missing,
                    Type.Missing,
                    Type.Missing,
                    XlSaveAsAccessMode.xlNoChange,
                    Type.Missing,
                    Type.Missing,
                    Type.Missing,
                    Type.Missing,
                    Type.Missing);
                //关闭连接
                myBook.Close(Type.Missing, Type.Missing, Type.Missing);
                }
                finally
                {
                    // Quit runs on every path and the COM objects are released.
                    if (myBktFirst != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(myBktFirst);
                    // When an exception skips Close, Quit still runs. With alerts off, Excel then
                    // drops the unsaved workbook without a prompt.
                    if (myBook != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(myBook);
                    oXls.Quit();
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oXls);
                }
            }
            // This is returned after a successful save. It is also returned when the InterfaceType
            // check fails, in which case no file is written.
            return 1;
        }

    }
}
