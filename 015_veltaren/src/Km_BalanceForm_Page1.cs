/*
 * Builds, edits and sends the table of fresh-food items that is loaded onto label scales. All of
 * it works on one shared DataTable, dtItem, which is bound to dgv_item. The source is chosen by
 * Km_BalanceParm.VsersionSet: six web versions fetch XML over HTTP (ScanSxItem and GetBLDData),
 * DWCX9 reads local SQLite tables, and every other version asks Km_BalanceDao. Every load path
 * ends with SetDefaultValue and then Weighting on each row. Transfers run from btnTranfer_Click or
 * from timerTrans_Tick through the Km_Balance_Factory instance, with btrans keeping two transfers
 * from running at once. btnSave_Click writes a tab-separated file that ImportFile restores once on
 * the next start, and UpdatePoint records the point from which the next incremental load starts.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Drawing;

using System.IO;
using System.Text;
using Newtonsoft.Json;
using System.Threading;
using System.Xml;

using System.Linq;

using veltaren.TelvaTo;

using System.Collections.Generic;

namespace veltaren
{
    public partial class Km_BalanceForm_Page1 : Form
    {
        #region 全局变量
        /// <summary>
        /// 保存数据回调
        /// </summary>
        public delegate void SaveData();

        /// <summary>
        /// 保存数据时通知父窗体
        /// </summary>
        public event SaveData SaveDataFather;

        /// <summary>
        /// 异常信息
        /// </summary>
        public string errMsg = "";

        /// <summary>
        /// 数据源
        /// </summary>
        public DataTable dtItem = new DataTable();

        /// <summary>
        /// 表头映射
        /// </summary>
        public Dictionary<string, string> sDictionary = new Dictionary<string, string>();

        /// <summary>
        /// 正在传称标识
        /// </summary>
        public bool btrans = false;

        /// <summary>
        /// 显示错误信息使用
        /// </summary>
        public bool berror = false;

        /// <summary>
        /// 自动时间间隔秒统计
        /// </summary>
        public int secsum = 1;
        #endregion



        #region 构造函数

        /// <summary>
        /// Lays out the page for the configured version and subscribes the Shown handler. No data
        /// is loaded here: dtItem gets its schema and saved rows in the Load handler through
        /// IniDataGridView, and its items come from later scans or edits.
        /// </summary>
        public Km_BalanceForm_Page1()
        {
            InitializeComponent();
            // pictureBox1 and label1 together form the busy indicator. These are its idle
            // coordinates; the transfer paths move it to (297,163) and (275,312), and HideWait
            // moves it back here, so all three places must use the same numbers.
            this.pictureBox1.Location = new Point(1274, 122);
            this.label1.Location = new Point(1279, 315);

            // Turns off WinForms cross-thread checks for the whole process. This lets the worker
            // threads started in btnTranfer_Click and timerTrans_Tick touch controls and the
            // grid-bound dtItem without raising InvalidOperationException.
            System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false;
            // Making the picture a child of the grid lets its transparent background show the grid
            // behind it instead of the form.
            this.pictureBox1.Parent = this.dgv_item;
            this.pictureBox1.BackColor = Color.Transparent;


            // These six version codes take their items from an HTTP service. They get no manual
            // Add button, they show the web address button instead, and the remaining buttons are
            // moved left to close the gap.
            if (Km_BalanceParm.VsersionSet == "BLD" || Km_BalanceParm.VsersionSet == "WX" || Km_BalanceParm.VsersionSet == "XWZX" || Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:XLS" || Km_BalanceParm.VsersionSet == "YY" || Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:HMY")
            {
                this.btnAdd.Visible = false;
                this.btnAlterWCF.Visible = true;
                this.btnInsert.Location = new Point(176, 14);
                this.btnDelete.Location = new Point(260, 14);
                this.btnSave.Location = new Point(320, 14);
                this.btnPrint.Location = new Point(380, 14);
                this.btnExport.Location = new Point(440, 14);
                this.btnLook.Location = new Point(500, 14);
                this.btnTranfer.Location = new Point(560, 14);
                this.btnAlterWCF.Location = new Point(637, 14);

                // The two BALANCETOOLDIR versions also hide the incremental check box here, but
                // the Load handler makes it visible again for BALANCETOOLDIR:XLS.
                if (Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:XLS" || Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:HMY")
                {
                    this.cBoxNew.Visible = false;
                }
                
            }

            // Shown fires after Load, so rows that were put into dtItem before the form first
            // appeared still get their defaults and weighing flags.
            this.Shown += new EventHandler(Km_BalanceForm_Page1_Shown);
        }

        /// <summary>
        /// Acts only when dtItem already holds rows, for example after btnSave_Click_page2 replaced
        /// it. Defaults are applied only when no sheet number is pending. Every row is then
        /// re-flagged by Weighting with the first configured balance type, and the grid is rebound.
        /// </summary>
        private void Km_BalanceForm_Page1_Shown(object sender, EventArgs e)
        {
            if (this.dtItem != null && this.dtItem.Rows.Count > 0)
            {
                //权重取值
                for (int i = 0; i < dtItem.Rows.Count; i++)
                {
                    DataRow dr = dtItem.Rows[i];
                    if (string.IsNullOrWhiteSpace(Km_BalanceParm.SheetNo))
                    {
                        this.SetDefaultValue(ref dr, i);
                    }
                    // Weighting reads the row from dtItem by index, which is why it takes i and
                    // not dr. The row must therefore already be in dtItem.
                    this.Weighting(i,null);
                }
                this.dgv_item.DataSource = this.dtItem;
            }
        }

        #endregion

        #region 委托回调

        /// <summary>
        /// Writes only the exception message to Km_Log; the stack trace is not recorded.
        /// </summary>
        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Km_Log.WriteLog(e.Exception.Message);
        }

        /// <summary>
        /// Logs the message of the AppDomain-level unhandled exception object through Km_Log.
        /// </summary>
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Km_Log.WriteLog((e.ExceptionObject as Exception).Message);
        }

        #endregion

        /// <summary>
        /// Lets the user pick a supplier. Only the first returned entry is used, and its key goes
        /// to tBoxSupNo, which ScanSxItem and dgv_item_CellEndEdit read as the supplier filter.
        /// </summary>
        private void btnSup_Click(object sender, EventArgs e)
        {
            Km_BalanceSelectForm km_BalanceSelectForm = new Km_BalanceSelectForm("sup");
            km_BalanceSelectForm.ShowDialog();
            // DialogResult.Yes together with at least one returned entry is the only outcome that
            // changes the text boxes.
            if (km_BalanceSelectForm.DialogResult == DialogResult.Yes && km_BalanceSelectForm.RtnNo.Count > 0)
            {
                this.tBoxSupNo.Text = km_BalanceSelectForm.RtnNo[0].strKey;
                this.tBoxSupName.Text = km_BalanceSelectForm.RtnNo[0].strDisplay;
            }
        }

        /// <summary>
        /// Same flow as btnSup_Click, but for the item class. The key ends up in tBoxClassNo and is
        /// used as the class filter.
        /// </summary>
        private void btnClass_Click(object sender, EventArgs e)
        {
            Km_BalanceSelectForm km_BalanceSelectForm = new Km_BalanceSelectForm("cls");
            km_BalanceSelectForm.ShowDialog();
            if (km_BalanceSelectForm.DialogResult == DialogResult.Yes && km_BalanceSelectForm.RtnNo.Count > 0)
            {
                this.tBoxClassNo.Text = km_BalanceSelectForm.RtnNo[0].strKey;
                this.tBoxClassName.Text = km_BalanceSelectForm.RtnNo[0].strDisplay;
            }
        }

        /// <summary>
        /// Empties dtItem after confirmation, and the bound grid follows. Nothing is written to
        /// disk, so balance_plu.txt keeps its content until the next save.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            if (this.dgv_item.RowCount < 1)
                return;
            MessageBoxButtons messBoxButton = MessageBoxButtons.YesNo;
            if (MessageBox.Show("是否删除目前所有的" + "条码秤" + "导出商品项?", "提示信息", messBoxButton) == DialogResult.Yes)
            {
                //Clear
                this.dtItem.Rows.Clear();
                MessageBox.Show("清除成功", "提示信息");
            }
        }

        /// <summary>
        /// Appends an empty row whose rownumber is the new count (with 4 rows the new one gets
        /// "5"). It then scrolls to that row and makes its first cell current, so typing starts
        /// there.
        /// </summary>
        private void btnInsert_Click(object sender, EventArgs e)
        {
            DataRow dataRow = this.dtItem.NewRow();
            dataRow["rownumber"] = (dtItem.Rows.Count + 1).ToString();
            // Adding through ItemArray copies the values into a fresh row; the NewRow instance
            // itself is never attached.
            this.dtItem.Rows.Add(dataRow.ItemArray);
            // After the rebinding the new row is the grid's last row, and the loop below relies on
            // that to select only it.
            this.dgv_item.DataSource = dtItem;

            for (int i = 0; i < dgv_item.Rows.Count; i++)
            {
                if (i == dgv_item.Rows.Count - 1)
                {
                    this.dgv_item.FirstDisplayedScrollingRowIndex = i;
                    dgv_item.Rows[i].Cells[0].Selected = true;
                    this.dgv_item.CurrentCell = this.dgv_item.Rows[i].Cells[0];
                }
                else
                {
                    dgv_item.Rows[i].Cells[0].Selected = false;
                }
            }
        }

        /// <summary>
        /// Removes the current grid row from dtItem after confirmation and renumbers the rows that
        /// followed it. The grid row index is used directly as the dtItem index.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (dgv_item.RowCount < 1 || dgv_item.CurrentRow == null)
                return;
            // rowIndex is taken before the removal because CurrentRow moves once the row is gone.
            int rowIndex = dgv_item.CurrentRow.Index;//选中行索引
            MessageBoxButtons messBoxButton = MessageBoxButtons.YesNo;
            if (MessageBox.Show("确定要删除当前第 " + ((this.dgv_item.CurrentRow.Index) + 1) + " 行的数据吗?", "提示信息", messBoxButton) == DialogResult.Yes)
            {
                this.dtItem.Rows.RemoveAt(dgv_item.CurrentRow.Index);
                if (dtItem.Rows.Count > 0)
                {
                    //修改序号
                    for (int j = rowIndex; j < dtItem.Rows.Count; j++)
                    {
                        dtItem.Rows[j]["rownumber"] = (j + 1);
                    }
                }
            }
        }

        private void btnScan_Click(object sender, EventArgs e)
        {
            // An empty mode makes ScanSxItem use its default mode, C1.
            ScanSxItem("");
        }
        /// <summary>
        /// 扫描生鲜商品
        /// </summary>
        public void ScanSxItem(string mode)
        {
            Km_IniFile km_IniFile = new Km_IniFile();
            string supNo = this.tBoxSupNo.Text.Trim();
            string classNo = this.tBoxClassNo.Text.Trim();
            string branch = Km_BalanceParm.Branch;
            string sheetno = "";
            string keyvalue = "";
            // The mode defaults to C1, and C23 picks up the pending sheet number. The final else
            // branch can still change the mode to C4 for incremental loading.
            if (mode == "")
            {
                mode = "C1";
            }
            if (mode == "C23")
            {
                sheetno = Km_BalanceParm.SheetNo ;
            }
            // keyvalue is the backslash-delimited filter string for Km_BalanceDao. Supplier "S1"
            // with class "C2" gives \gys=S1\clsno =C2\, and an empty string means no filter.
            if (supNo != "" && classNo != "")
            {
                keyvalue = "\\gys=" + supNo + "\\clsno =" + classNo + "\\";
            }
            else if (supNo != "")
            {
                keyvalue = "\\gys=" + supNo + "\\";
            }
            else if (classNo != "")
            {
                keyvalue = "\\clsno =" + classNo + "\\";
            }
            else
            {
                keyvalue = "";//清除掉 不是筛选选项 默认为全局了
            }

            // berror is cleared at the start of every scan. It is set again below when the branch
            // code is missing, and timerTrans_Tick skips automatic transfers while it is true.
            berror = false;

            if (Km_BalanceParm.VsersionSet == "BLD" || Km_BalanceParm.VsersionSet == "WX" || Km_BalanceParm.VsersionSet == "XWZX" || Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:XLS" || Km_BalanceParm.VsersionSet == "YY" || Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:HMY")
            {
                // Without a branch code the request cannot be built, so the scan stops here.
                // berror then blocks the timer until a manual scan clears it.
                if (string.IsNullOrWhiteSpace(branch))
                {
                    MessageBox.Show("检测机构编码不能为空！请先到【传称设置】页面配置【仓库/卖场编码】", "提示");
                    berror = true;
                    return;
                }

                string req_branchNo = branch;
                string req_classNo;
                // An empty class filter is sent as two double-quote characters for BLD, WX and
                // XWZX, and as an empty value for BALANCETOOLDIR:XLS, YY and BALANCETOOLDIR:HMY.
                // GetBLDData later turns those quotes into %22.
                if (string.IsNullOrWhiteSpace(classNo))
                {
                    req_classNo = "\"\"";
                    if (Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:XLS" || Km_BalanceParm.VsersionSet == "YY" || Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:HMY")
                    {
                        req_classNo = "";
                    }
                }
                else
                {
                    req_classNo = classNo;
                }
                string req_supNo;
                // Uses the same empty-value rule as the class filter above, applied to the
                // supplier.
                if (string.IsNullOrWhiteSpace(supNo))
                {
                    req_supNo = "\"\"";
                    if (Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:XLS" || Km_BalanceParm.VsersionSet == "YY" || Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:HMY")
                    {
                        req_supNo = "";
                    }
                }
                else
                {
                    req_supNo = supNo;
                }
                
                string reqUrl;

                // Each web version has three request shapes: by sheet number when SheetNo is set,
                // incremental (type addTrans) when NewData is "1", and a full list otherwise. The
                // sheet number takes precedence.
                if (Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:XLS")
                {
                    if (!string.IsNullOrWhiteSpace(Km_BalanceParm.SheetNo))
                    {
                        //处理入参进行utf-8编码
                        Km_BalanceParm.OnlyKey = UrlEncode(Km_BalanceParm.OnlyKey, Encoding.UTF8);
                        // OnlyKey is encoded by UrlEncode just above and stored back, so
                        // Km_BalanceParm keeps the encoded form after this call.
                        reqUrl = Km_BalanceParm.WebUrl + "/web/api/xinlingshou/sync/printPriceTagService.svc/getFreshItemInfoByType?merchantId=" + Km_BalanceParm.merchanId + "&sheetNo=" + Km_BalanceParm.SheetNo + "&branchId=" + req_branchNo + "&supplierId=" + req_supNo + "&timestamp=&userId=" + Km_BalanceParm.userId + "&onlyKey="+Km_BalanceParm.OnlyKey;
                        // SheetNo is cleared as soon as the URL holds it, so the next scan falls
                        // back to incremental or full mode. As a result, GetBLDData sees an empty
                        // SheetNo when it decides whether to page.
                        Km_BalanceParm.SheetNo = "";//获取数据以后要置为空
                    }
                    else if (Km_BalanceParm.NewData == "1")
                    {
                        //本地点位文件是一个字符串
                        string timestamp = km_IniFile.ReadStringByFile(Km_BalanceParm.IniFileName, "app_env", "wx_point_num", "0").Replace(" ", "%20");
                        // The timestamp comes from wx_point_num, which UpdatePoint writes as local
                        // time in yyyy-MM-dd HH:mm:ss. Its space is replaced by %20 above so the
                        // value fits in the query string.
                        reqUrl = Km_BalanceParm.WebUrl + "/web/api/xinlingshou/sync/printPriceTagService.svc/getFreshItemInfoByType?merchantId=" + Km_BalanceParm.merchanId + "&userId=" + Km_BalanceParm.userId + "&branchId=" + req_branchNo + "&itemClsId=" + req_classNo + "&supplierId=" + req_supNo + "&timestamp=" + timestamp + "&type=addTrans";
                    }
                    else
                    {
                        // This is the full list for BALANCETOOLDIR:XLS. GetBLDData fetches it page
                        // by page because neither SheetNo nor NewData is set at that point.
                        reqUrl = Km_BalanceParm.WebUrl + "/web/api/xinlingshou/sync/printPriceTagService.svc/getFreshItemInfo?merchantId=" + Km_BalanceParm.merchanId + "&userId=" + Km_BalanceParm.userId + "&branchId=" + req_branchNo + "&itemClsId=" + req_classNo + "&supplierId=" + req_supNo + "&barCode=";
                    }
                }
                else if (Km_BalanceParm.VsersionSet == "YY")
                {
                    if (!string.IsNullOrWhiteSpace(Km_BalanceParm.SheetNo))
                    {
                        // YY sends the sheet number in the BarCode parameter together with
                        // Type=SheetNo.
                        reqUrl = Km_BalanceParm.WebUrl + "/api/FreshFoodLegend/getFreshItemInfoByType?BranchId=" + req_branchNo + "&ItemClsId=" + req_classNo + "&SupplierId=" + req_supNo + "&BarCode=" + Km_BalanceParm.SheetNo + "&Type=SheetNo";
                        Km_BalanceParm.SheetNo = "";//获取数据以后要置为空
                    }
                    else if (Km_BalanceParm.NewData == "1")
                    {
                        //本地点位文件是一个字符串
                        string timestamp = km_IniFile.ReadStringByFile(Km_BalanceParm.IniFileName, "app_env", "wx_point_num", "0");
                        // The YY timestamp is sent without the %20 replacement used for
                        // BALANCETOOLDIR:XLS.
                        reqUrl = Km_BalanceParm.WebUrl + "/api/FreshFoodLegend/getFreshItemInfoByType?branchId=" + req_branchNo + "&itemClsId=" + req_classNo + "&supplierId=" + req_supNo + "&timestamp=" + timestamp + "&type=addTrans";
                    }
                    else
                    {
                        reqUrl = Km_BalanceParm.WebUrl + "/api/FreshFoodLegend/getFreshItemInfo?branchId=" + req_branchNo + "&itemClsId=" + req_classNo + "&supplierId=" + req_supNo + "&barCode=";
                    }
                }
                else if (Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:HMY")
                {
                    if (!string.IsNullOrWhiteSpace(Km_BalanceParm.SheetNo))
                    {
                        // All three BALANCETOOLDIR:HMY shapes use the same endpoint and differ
                        // only in the BarCode, timestamp and Type parameters.
                        reqUrl = Km_BalanceParm.WebUrl + "/api/goods/scale/item/list/v1?MerchantId=" + Km_BalanceParm.merchanId +  "&BranchId=" + req_branchNo + "&ItemClsId=" + req_classNo + "&SupplierId=" + req_supNo + "&BarCode=" + Km_BalanceParm.SheetNo + "&Type=SheetNo";
                        Km_BalanceParm.SheetNo = "";//获取数据以后要置为空
                    }
                    else if (Km_BalanceParm.NewData == "1")
                    {
                        //本地点位文件是一个字符串
                        string timestamp = km_IniFile.ReadStringByFile(Km_BalanceParm.IniFileName, "app_env", "wx_point_num", "0");
                        reqUrl = Km_BalanceParm.WebUrl + "/api/goods/scale/item/list/v1?MerchantId=" + Km_BalanceParm.merchanId + "&BranchId=" + req_branchNo + "&ItemClsId=" + req_classNo + "&SupplierId=" + req_supNo + "&timestamp=" + timestamp + "&Type=addTrans";
                    }
                    else
                    {
                        reqUrl = Km_BalanceParm.WebUrl + "/api/goods/scale/item/list/v1?MerchantId=" + Km_BalanceParm.merchanId + "&BranchId=" + req_branchNo + "&ItemClsId=" + req_classNo + "&SupplierId=" + req_supNo + "&BarCode=";
                    }
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(Km_BalanceParm.SheetNo))
                    {
                        // BLD, WX and XWZX use path segments instead of a query string, and the
                        // sheet number again travels as BarCode.
                        reqUrl = Km_BalanceParm.WebUrl + "/PrintPriceTagService.svc/GetFreshItemInfoByType/BranchId="+req_branchNo+ "/ItemClsId=" + req_classNo + "/SupplierId=" + req_supNo + "/BarCode=" + Km_BalanceParm.SheetNo + "/Type=SheetNo";
                        Km_BalanceParm.SheetNo = "";//获取数据以后要置为空
                    }
                    else if (Km_BalanceParm.NewData == "1")
                    {
                        //本地点位文件是一个字符串
                        string timestamp = km_IniFile.ReadStringByFile(Km_BalanceParm.IniFileName, "app_env", "wx_point_num", "0");
                        // In this incremental form the stored point travels in the BarCode
                        // segment, and the Type value is quoted.
                        reqUrl = Km_BalanceParm.WebUrl + "/PrintPriceTagService.svc/GetFreshItemInfoByType/BranchId=" + req_branchNo + "/ItemClsId=" + req_classNo + "/SupplierId=" + req_supNo + "/BarCode=" + timestamp + "/Type=\"AddTrans\"";
                    }
                    else
                    {
                        // The full list sends an empty BarCode as two quote characters, following
                        // the same convention as the empty filters.
                        reqUrl = Km_BalanceParm.WebUrl + "/PrintPriceTagService.svc/GetFreshItemInfo/BranchId=" + req_branchNo + "/ItemClsId=" + req_classNo + "/SupplierId=" + req_supNo + "/BarCode=\"\"";
                    }
                }
                // dtItem keeps the columns set up by SetBLDInit and loses only its rows, because
                // GetBLDData adds the fetched items into this existing table.
                dtItem.Clear();
                // Mode "all" appends every returned item as a new row; the row argument 0 is not
                // used in this mode.
                GetBLDData(reqUrl, "all", 0);
            }
            else if (Km_BalanceParm.VsersionSet == "DWCX9")
            {
                // DWCX9 reads the local SQLite item table and pads it with constant columns so it
                // matches the grid layout. Only items with flag2 Z or J, display_flag 1 and flag7
                // Y are taken, ordered by item_subno.
                string sqlAdd = " select '1' as auto_flag,'' as partno,item_subno as id,item_no,item_name,item_subno,item_subname,round(sale_price, 2) as sale_price,round(sale_price, 2) as spec_price,'' as usedate,'' as weighing ,'' as bartype , '' as unit , 0 as tare , '' as packtype ,'' as packweight ,'' as packerror , '' as account ,'' as item_component , sup_no , '' as sup_name , item_clsno ,'' as item_clsname , '' as other1 , '' as other2 , '' as other3 , '' as other4 , '' as other5 ,'' as other6 ,'' as other7 , '' as other8 , '' as other9 , '' as other10 ,flag2 ,valid_days ,ifnull(unit_no, '') as unit_no,item_brand from bi_t_item_info where flag2 in ('Z','J') and display_flag = '1' and flag7 = 'Y' order by item_subno";
                // This replaces dtItem with a new table object, so the grid has to be rebound at
                // the end of this branch.
                dtItem = SQLiteHelper.GetDataTable(sqlAdd);
                dtItem.Columns.Add("rownumber");
                // rownumber is moved to ordinal 0 to match the grid, where ImportFile writes the
                // row count into column 0.
                dtItem.Columns["rownumber"].SetOrdinal(0);

                // dtSpec holds date-range specials of types 0 and 1 that are valid today. day_spec
                // is an eight-character mask: strftime('%w') maps Monday to position 2 through
                // Saturday to 7 and Sunday to 8, and a null mask counts as every day. Only the
                // highest sn per item is kept.
                sqlAdd = @"select branch_no, item_no, special_type, spe_price from pos_t_spec_price p1 where p1.end_date > datetime('now', 'localtime') and p1.special_type in ('0','1')  and(substr(ifnull(day_spec, '11111111'), (case strftime('%w', 'now', 'localtime') when '1' then 2 when '2' then 3 when '3' then 4 when '4' then 5 when '5' then 6 when '6' then 7 when '0' then 8  end), 1) = '1') and p1.sn = (select MAX(p2.sn) from pos_t_spec_price p2 where p2.item_no = p1.item_no and p2.special_type in ('0','1')  )";
                DataTable dtSpec = SQLiteHelper.GetDataTable(sqlAdd);
                // dtTime holds time-window specials of types 3 and 4. Their other1 to other2
                // range, compared as HHMMSS text, must contain the current local time, and the
                // same weekday mask and highest-sn rule apply.
                sqlAdd = @"select branch_no,item_no,special_type,spe_price from pos_t_spec_price p1 where p1.end_date > datetime('now', 'localtime') and p1.special_type in ('3','4') and strftime('%H%M%S', 'now', 'localtime') <= other2 and strftime('%H%M%S', 'now', 'localtime') >= other1 and(substr(ifnull(day_spec, '11111111'), (case strftime('%w', 'now', 'localtime') when '1' then 2 when '2' then 3 when '3' then 4 when '4' then 5 when '5' then 6 when '6' then 7 when '0' then 8  end), 1) = '1') and p1.sn = (select MAX(p2.sn) from pos_t_spec_price p2 where p2.item_no = p1.item_no and p2.special_type in ('3','4')  )";
                DataTable dtTime = SQLiteHelper.GetDataTable(sqlAdd);

                // dtProm holds discount promotions of types S, L and G. Their item_no column holds
                // a supplier number, a class prefix or a brand code depending on the type, as the
                // lookups below use them.
                sqlAdd = @"select branch_no,item_no,special_type,discount from pos_t_spec_price p1 where p1.end_date > datetime('now', 'localtime') and p1.special_type in ('S','L','G') order by special_type, item_no desc";
                DataTable dtProm = SQLiteHelper.GetDataTable(sqlAdd);

                // Branch prices fall back to branch "000" when none is configured. The value is
                // passed as a LIKE parameter, so wildcard characters in it widen the match.
                branch = "000";
                if (!String.IsNullOrEmpty(Km_BalanceParm.Branch))
                    branch = Km_BalanceParm.Branch;
                sqlAdd = "select item_no,branch_no,sale_price from bi_t_item_price where branch_no like @branch_no";
                DataTable dtBranch = SQLiteHelper.GetDataTable(sqlAdd, new System.Data.SQLite.SQLiteParameter[] { new System.Data.SQLite.SQLiteParameter("@branch_no", branch) });

                string item_no = "";
                string itemcls_no = "";
                string sup_no = "";
                string vendor_id = "";
                double sale_price = 0;
                // For each item the special price is chosen in this order: time-window special,
                // date-range special, supplier discount (S), brand discount (G), class-prefix
                // discount (L), then the branch sale price. The first hit wins; without any, the
                // rounded sale price from the main query stays in spec_price.
                for (int i = 0; i < dtItem.Rows.Count; i++)
                {
                    DataRow drRow = dtItem.Rows[i];
                    item_no = drRow["item_no"].ToString();
                    itemcls_no = drRow["item_clsno"].ToString();
                    sup_no = drRow["sup_no"].ToString();
                    vendor_id = drRow["item_brand"].ToString();
                    sale_price = Convert.ToDouble(drRow["sale_price"]);

                    // Select returns an empty array when nothing matches, so each Where/Count
                    // check below is simply a test for a non-empty result.
                    DataRow[] drR = dtTime.Select("item_no='" + item_no + "'");
                    if (drR.Where(o => o != null).ToList().Count > 0)
                    {
                        drRow["spec_price"] = drR[0]["spe_price"];
                    }
                    else
                    {
                        drR = dtSpec.Select("item_no='" + item_no + "'");
                        if (drR.Where(o => o != null).ToList().Count > 0)
                        {
                            drRow["spec_price"] = drR[0]["spe_price"];
                        }
                        else
                        {
                            drR = dtProm.Select("item_no='" + sup_no + "' and special_type='S'");
                            if (drR.Where(o => o != null).ToList().Count > 0)
                            {
                                // Discounts are multipliers: a sale_price of 10 with discount 0.8
                                // gives a spec_price of "8".
                                drRow["spec_price"] = (sale_price * Convert.ToDouble(drR[0]["discount"])).ToString();
                            }
                            else
                            {
                                drR = dtProm.Select("item_no='" + vendor_id + "' and special_type='G'");
                                if (drR.Where(o => o != null).ToList().Count > 0)
                                {
                                    drRow["spec_price"] = (sale_price * Convert.ToDouble(drR[0]["discount"])).ToString();
                                }
                                else
                                {
                                    // The L filter compares each promotion key with the
                                    // same-length prefix of the item's class, so key "01" matches
                                    // class "0102".
                                    drR = dtProm.Select("item_no=substring('" + itemcls_no + "',1,len(item_no)) and special_type = 'L'");
                                    if (drR.Where(o => o != null).ToList().Count > 0)
                                    {
                                        drRow["spec_price"] = (sale_price * Convert.ToDouble(drR[0]["discount"])).ToString();
                                    }
                                    else
                                    {
                                        drR = dtBranch.Select("item_no='" + item_no + "'");
                                        if (drR.Where(o => o != null).ToList().Count > 0)
                                        {
                                            drRow["spec_price"] = drR[0]["sale_price"];
                                        }
                                    }
                                }

                            }
                        }
                    }

                    // SetDefaultValue runs after the price lookup, so the per-jin halving, when
                    // enabled, also applies to the final spec_price.
                    this.SetDefaultValue(ref drRow, i);
                    this.Weighting(i, null);
                }
                this.dgv_item.DataSource = this.dtItem;
            }
            else
            {
                // Other versions ask Km_BalanceDao. A pending sheet number is passed on; otherwise
                // incremental loading switches to mode C4 and sends the point stored in point_num,
                // which UpdatePoint writes from other10.
                if (!string.IsNullOrWhiteSpace(Km_BalanceParm.SheetNo))
                {
                    sheetno = Km_BalanceParm.SheetNo;
                }
                else if (Km_BalanceParm.NewData == "1" && string.IsNullOrWhiteSpace(Km_BalanceParm.SheetNo))
                {
                    mode = "C4";
                    sheetno = km_IniFile.ReadStringByFile(Km_BalanceParm.IniFileName, "app_env", "point_num", "\\0\\0\\0\\");//固定4条
                }
                // errMsg is passed by ref and checked right after the call; a non-empty value
                // stops the scan before the new table is bound.
                this.dtItem = Km_BalanceDao.GetItemInfoByMode(mode, branch, sheetno, keyvalue, ref errMsg);
                if (errMsg != "")
                {
                    MessageBox.Show("返回信息错误：" + errMsg, "提示信息");
                    return;
                }
                // rownumber is added at ordinal 0 so the DAO table matches the column layout built
                // in IniDataGridView.
                this.dtItem.Columns.Add("rownumber");
                this.dtItem.Columns["rownumber"].SetOrdinal(0);
                for (int i = 0; i < dtItem.Rows.Count; i++)
                {
                    DataRow dr = dtItem.Rows[i];
                    this.SetDefaultValue(ref dr, i);
                    this.Weighting(i, null);
                }
                this.dgv_item.DataSource = this.dtItem;
            }
            // The grid has a vip_price column bound to dtItem since IniDataGridView, so every
            // reload path makes sure the table has it.
            if (!dtItem.Columns.Contains("vip_price"))
            {
                dtItem.Columns.Add("vip_price", typeof(decimal));
            }
            // usedate stays hidden after every reload, as it is in IniDataGridView.
            this.dgv_item.Columns["usedate"].Visible = false;

        }
        /// <summary>
        /// Adds the items chosen in Km_ChooseItemForm. For ADV10 with AddChoose "1" the whole
        /// selection goes through AddChooseADV. Otherwise each code is looked up with mode C21 and
        /// its first match is appended.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            //营运统一走模糊查询
            Km_ChooseItemForm km_ChooseItemForm = new Km_ChooseItemForm();
            km_ChooseItemForm.ShowDialog();
            if (km_ChooseItemForm.DialogResult == DialogResult.Yes)
            {
                //自定义添加多个商品的功能
                if ("ADV10".Equals(Km_BalanceParm.VsersionSet) && "1".Equals(Km_BalanceParm.AddChoose))
                {
                    List<string> list = km_ChooseItemForm.items;
                    if (list == null || list.Count == 0)
                    {
                        return;
                    }
                    this.AddChooseADV(list);
                    return;
                }
                for (int i = 0; i < km_ChooseItemForm.items.Count; i++)
                {
                    string item = km_ChooseItemForm.items[i].ToString();
                    // One DAO call is made per chosen code; a code that returns no row is skipped
                    // without a message.
                    DataTable dtRepeat = Km_BalanceDao.GetItemInfoByMode("C21", Km_BalanceParm.Branch, item, "", ref errMsg);
                    if (dtRepeat.Rows.Count > 0)
                    {
                        DataRow dataRow = dtRepeat.Rows[0];
                        DataRow dr = dtItem.NewRow();
                        // SetDefaultValue runs on the lookup row before the copy. It also adds
                        // rownumber at ordinal 0 to that row's table when missing, so the
                        // positional copy below lines up with dtItem, whose column 0 is rownumber.
                        this.SetDefaultValue(ref dataRow, dtItem.Rows.Count);
                        // ItemArray copies values by position, so the lookup table's column order
                        // must match dtItem's.
                        dr.ItemArray = dtRepeat.Rows[0].ItemArray;
                        dtItem.Rows.Add(dr);
                        // The new row is the last one, so its index is Count - 1.
                        this.Weighting(dtItem.Rows.Count - 1 , null);
                    }
                }
            }
        }

        /// <summary>
        /// 增加自定义功能
        /// 业务需求：一次性选择多个商品，之前之后传递单个商品，现改为一次性传递多个商品
        /// </summary>
        private void AddChooseADV(List<string> itemNos)
        {
            try
            {
                DataTable itemInfos = Km_BalanceDao.GetItemInfoByMode("C1", Km_BalanceParm.Branch, "", "", ref errMsg);
                foreach (string itemNo in itemNos)
                {
                    // An item that is already present by item_no is not added a second time.
                    if (!(dtItem.Select("item_no ='" + itemNo + "'")?.Count() > 0))
                    {
                        DataRow[] itemInfoRows = itemInfos.Select("item_no ='" + itemNo + "'");
                        if (itemInfoRows == null || itemInfoRows.Count() == 0)
                        {
                            continue;
                        }
                        DataRow itemInfoRow = itemInfoRows[0];
                        DataRow dr = dtItem.NewRow();
                        //复制商品内容
                        foreach (DataColumn column in dtItem.Columns)
                        {
                            // Columns that the lookup row lacks keep their default values in the
                            // new row.
                            if (itemInfoRow.Table.Columns.Contains(column.ColumnName))
                            {
                                dr[column.ColumnName] = itemInfoRow[column.ColumnName];
                            }
                        }
                        //设置默认值
                        this.SetDefaultValue(ref dr, dtItem.Rows.Count);
                        //增加商品
                        dtItem.Rows.Add(dr);
                        this.Weighting(dtItem.Rows.Count - 1, null);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("增加商品发生异常:" + ex.Message);
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            this.BalanceExport();
        }

        /// <summary>
        /// 秤导出
        /// </summary>
        private void BalanceExport()
        {
            foreach (DataDisplayValue dv in Km_BalanceParm.ListBalanceType)
            {
                string BalanceType = dv.strKey;
                TelvaTo.Km_Balance_Factory.balance = null;
                TelvaTo.Km_Balance_Factory.GetInstance(BalanceType, null);
                TelvaTo.Km_Balance_Factory.balance.Balance_Exp(this.dtItem);
            }

            MessageBox.Show("导出完成！", "提示信息");
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            // Nothing is printed when the grid has no rows.
            if (this.dgv_item.RowCount < 1)
                return;
            Km_PrintDGV km_PrintDGV = new Km_PrintDGV();
            km_PrintDGV.myPrint(this.dgv_item, "生鲜传秤商品信息", "详情");
        }

        /// <summary>
        /// Opens the PLU file in Notepad if it exists. Process.Start returns immediately, so the
        /// form stays usable while the file is open.
        /// </summary>
        private void btnLook_Click(object sender, EventArgs e)
        {
            if (File.Exists(Km_BalanceParm.PLUFileName))
            {
                System.Diagnostics.Process.Start("notepad.exe", Km_BalanceParm.PLUFileName);
                return;
            }
            MessageBox.Show(string.Format("要打开的文件{0}不存在", Km_BalanceParm.PLUFileName));
        }

        private void dgv_item_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
        }

        /// <summary>
        /// Fills the computed fields of one item row. rowNum is the zero-based position, so
        /// rownumber and flow_id become rowNum + 1 (rowNum 4 gives 5). The row's table must have
        /// the flow_id, partno, bartype, unit, id, unit_no, price, flag2, item_no and item_subno
        /// columns. Per-item values from the PLU and label ini files are applied last, so they win
        /// over the computed ones.
        /// </summary>
        public void SetDefaultValue(ref DataRow dr, int rowNum)
        {
            Km_IniFile km_IniFile = new Km_IniFile();
            // Rows from other tables, such as DAO lookups in btnAdd_Click, may lack rownumber.
            // Adding it at ordinal 0 also shifts their ItemArray into the dtItem layout.
            if (!dr.Table.Columns.Contains("rownumber"))
            {
                dr.Table.Columns.Add("rownumber");
                dr.Table.Columns["rownumber"].SetOrdinal(0);
            }
            dr["rownumber"] = (rowNum + 1);

            // flow_id always follows the position here; only a hotkey entry further down replaces
            // it.
            dr["flow_id"] = (rowNum + 1);
            dr["partno"] = Km_BalanceParm.Part;
            // Entries 4 and 7 of DefalutSetValue supply the bar type and the scale unit; entry 14
            // is used further down as the fixed weighing flag.
            dr["bartype"] = Km_BalanceParm.DefalutSetValue[4].strDisplay;
            dr["unit"] = Km_BalanceParm.DefalutSetValue[7].strDisplay;

            // With SXM "1", id keeps the value set by the loader (GetBLDData puts item_subno
            // there). Otherwise id is the position, as a string.
            if (Km_BalanceParm.SXM != "1")
            {
                dr["id"] = (rowNum + 1).ToString();
            }
            // The unit is wrapped in commas before Contains so only whole entries match: "KG"
            // matches but "G" does not. The trimmed value is upper-cased first, so "kg" matches
            // too.
            string sUnit = ",千克,公斤,KG,";
            // When per-jin pricing is on, kilogram prices are halved and the unit becomes 斤, so a
            // sale_price of 12 becomes 6. Because unit_no changes, a second call on the same row
            // no longer matches, so this method never halves a row twice.
            if (Km_BalanceParm.Jing == "1" && sUnit.Contains("," + dr["unit_no"].ToString().Trim().ToUpper() + "," ))
            {
                dr["sale_price"] = Km_ConverHelper.ToDecimal(dr["sale_price"]) / 2;
                if (dr.Table.Columns.Contains("base_price"))
                {
                    dr["base_price"] = Km_ConverHelper.ToDecimal(dr["base_price"]) / 2;
                }
                if (dr.Table.Columns.Contains("vip_price"))
                {
                    dr["vip_price"] = Km_ConverHelper.ToDecimal(dr["vip_price"]) / 2;
                }
                dr["spec_price"] = Km_ConverHelper.ToDecimal(dr["spec_price"]) / 2;
                dr["unit_no"] = "斤";
            }

            // A configured fixed weighing flag wins. Otherwise flag2 Z gives "1" and J gives "0",
            // and any other flag2 leaves weighing as it was.
            if (Km_BalanceParm.Weight == "1")
            {
                dr["weighing"] = Km_BalanceParm.DefalutSetValue[14].strDisplay;
            }
            else
            {

                string str = dr["flag2"].ToString();
                if (str == "Z")
                {
                    dr["weighing"] = "1";
                }
                else if (str == "J")
                {
                    dr["weighing"] = "0";
                }
            }

            string ls_pluno = "";
            string ls_itemno = "";
            string ls_itemsubno = "";
            ls_itemno = dr["item_no"].ToString();
            ls_itemsubno = dr["item_subno"].ToString();
            // A PLU number saved by btnSave_Click (section item_plu, key "plu" plus item_no)
            // replaces the positional id; an empty result keeps the id.
            if (Km_BalanceParm.item_zdypluno == "1")
            {
                ls_pluno = km_IniFile.ReadStringByFile(Km_BalanceParm.balance_pluno_filename, "item_plu", "plu" + ls_itemno, "");
                if (ls_pluno != "")
                {
                    dr["id"] = ls_pluno;
                }
            }
            // A hotkey saved in the same file under section hotkey replaces flow_id.
            if (Km_BalanceParm.HotKey == "YES")
            {
                ls_pluno = km_IniFile.ReadStringByFile(Km_BalanceParm.balance_pluno_filename, "hotkey", "plu" + ls_itemno, "");
                if (ls_pluno != "")
                {
                    dr["flow_id"] = ls_pluno;
                }
            }

            //垄链秤的条码标签编号
            string labelID = km_IniFile.ReadStringByFile(Km_BalanceParm.item_label, "item_label", "plu" + ls_itemsubno, "");
            // label_id is written only when the label file has an entry, keyed by item_subno
            // rather than item_no. SetBLDInit adds this column only for the two BALANCETOOLDIR
            // versions.
            if (labelID != "")
            {
                dr["label_id"] = labelID;
            }


        }

        /// <summary>
        /// Builds the grid once at load. Header texts come from sDictionary, the table schema
        /// depends on the version, and one grid column is created per dtItem column before binding.
        /// Order matters: AddDictionayList must run first because the header lookup throws
        /// KeyNotFoundException for an unmapped column, and ImportFile runs after binding so
        /// restored rows show up in the grid.
        /// </summary>
        private void IniDataGridView()
        {
            // AddDictionayList uses Dictionary.Add, so this method can run only once per form; a
            // second call throws on the duplicate keys.
            AddDictionayList();
            this.dgv_item.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            // The version is wrapped in commas before Contains, so for example ADV does not also
            // match ADV9 or ADV10.
            if (",ZY,PRO,PFW,TOU,STD,MNP,ZY9,ADV,ADV9,CZ11,CX9,CY_YS,ADV10,YD01,".Contains("," + Km_BalanceParm.VsersionSet + ","))
            {
                // Column auto-generation is turned off so only the columns created below appear.
                // The DAO call with an empty mode is made for the schema it returns.
                this.dgv_item.AutoGenerateColumns = false;
                //初始化表结构
                this.dtItem = Km_BalanceDao.GetItemInfoByMode("", Km_BalanceParm.Branch, "", "", ref errMsg);
            }
            else if (Km_BalanceParm.VsersionSet == "DWCX9")
            {
                // The 1=2 condition returns no rows, which gives DWCX9 the same schema as the
                // query in ScanSxItem without loading any data.
                string sqlAdd = " select '1' as auto_flag,'' as partno,item_subno as id,item_no,item_name,item_subno,item_subname,round(sale_price, 2) as sale_price,round(sale_price, 2) as spec_price,'' as usedate,'' as weighing ,'' as bartype , '' as unit , 0 as tare , '' as packtype ,'' as packweight ,'' as packerror , '' as account ,'' as item_component , sup_no , '' as sup_name , item_clsno ,'' as item_clsname , '' as other1 , '' as other2 , '' as other3 , '' as other4 , '' as other5 ,'' as other6 ,'' as other7 , '' as other8 , '' as other9 , '' as other10 ,flag2 ,valid_days ,ifnull(unit_no, '') as unit_no,item_brand from bi_t_item_info where flag2 in ('Z','J') and display_flag = '1' and flag7 = 'Y' and 1=2 order by item_subno";
                dtItem = SQLiteHelper.GetDataTable(sqlAdd);
            }
            else if (Km_BalanceParm.VsersionSet == "BLD" || Km_BalanceParm.VsersionSet == "WX" || Km_BalanceParm.VsersionSet == "XWZX" || Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:XLS" || Km_BalanceParm.VsersionSet == "YY" || Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:HMY")
            {
                // The web versions get a hand-built schema because their rows come from XML rather
                // than a query.
                this.SetBLDInit();
            }


            // This vip_price column is untyped, unlike the decimal one that SetBLDInit and
            // ScanSxItem add.
            if (!dtItem.Columns.Contains("vip_price"))
            {
                dtItem.Columns.Add("vip_price");
            }

            // rownumber goes first. ImportFile writes the row count into column 0, and WriteTxt
            // leaves this column out, so saved lines start at the second column.
            this.dtItem.Columns.Add("rownumber");
            this.dtItem.Columns["rownumber"].SetOrdinal(0);


            // 动态生成列
            foreach (DataColumn column in dtItem.Columns)
            {
                // auto_flag becomes a check box that maps to the strings "0" and "1", which is how
                // GetBLDData, CheckItemSubno and the transfer code read it.
                if (column.ColumnName == "auto_flag")
                {
                    DataGridViewCheckBoxColumn checkBoxColumn = new DataGridViewCheckBoxColumn();
                    checkBoxColumn.HeaderText = sDictionary[column.ColumnName].ToString();
                    checkBoxColumn.Name = column.ColumnName;
                    checkBoxColumn.DataPropertyName = column.ColumnName;
                    checkBoxColumn.FalseValue = "0";
                    checkBoxColumn.TrueValue = "1";
                    this.dgv_item.Columns.Add(checkBoxColumn);
                }
                else
                {
                    DataGridViewTextBoxColumn textBoxColumn = new DataGridViewTextBoxColumn();

                    // For the web versions, other1 to other3 get fixed headers instead of the
                    // dictionary texts, and other3 is read-only. UpdatePoint reads other3 of the
                    // first row as the incremental point.
                    if (Km_BalanceParm.VsersionSet == "BLD" || Km_BalanceParm.VsersionSet == "WX" || Km_BalanceParm.VsersionSet == "YY" || Km_BalanceParm.VsersionSet == "XWZX" || Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:XLS" || Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:HMY")
                    {
                        //自定义秤显示文本映射
                        if (column.ColumnName == "other1")
                        {
                            textBoxColumn.HeaderText = "备注1";
                        }
                        else if (column.ColumnName == "other2")
                        {
                            textBoxColumn.HeaderText = "备注2";
                        }
                        else if (column.ColumnName == "other3")
                        {
                            textBoxColumn.HeaderText = "备注3";
                            textBoxColumn.ReadOnly = true;
                        }
                        else
                        {
                            textBoxColumn.HeaderText = sDictionary[column.ColumnName].ToString();
                        }
                    }
                    else
                    {
                        textBoxColumn.HeaderText = sDictionary[column.ColumnName].ToString();
                    }

                    textBoxColumn.Name = column.ColumnName;
                    textBoxColumn.DataPropertyName = column.ColumnName;
                    this.dgv_item.Columns.Add(textBoxColumn);
                }
            }

            // Setting DataSource to null first makes the grid rebind to the table that was just
            // rebuilt.
            this.dgv_item.DataSource = null;
            this.dgv_item.DataSource = this.dtItem;
            // These columns must exist in dtItem for every version, otherwise the indexer throws.
            this.dgv_item.Columns["rownumber"].Width = 55;
            this.dgv_item.Columns["auto_flag"].Width = 60;
            this.dgv_item.Columns["flow_id"].Width = 70;
            // ImportFile adds any saved rows to dtItem and then moves the file to balancebak.txt,
            // so a saved list is restored only once.
            this.ImportFile();//导入文件
            this.dgv_item.Columns["usedate"].Visible = false;
        }

        /// <summary>
        /// Builds the grid, adjusts the button row to the settings, and syncs cBoxNew with NewData.
        /// </summary>
        private void Km_BalanceForm_Page1_Load(object sender, EventArgs e)
        {
            this.IniDataGridView();
            if (Km_BalanceParm.DisPlayScan == "0")
            {
                // Hiding the scan button shifts every later button 50 pixels left to close the
                // gap.
                this.btnScan.Visible = false;
                this.btnClear.Location = new Point(this.btnClear.Location.X - 50, this.btnClear.Location.Y);
                this.btnAdd.Location = new Point(this.btnAdd.Location.X - 50, this.btnAdd.Location.Y);
                this.btnInsert.Location = new Point(this.btnInsert.Location.X - 50, this.btnInsert.Location.Y);
                this.btnDelete.Location = new Point(this.btnDelete.Location.X - 50, this.btnDelete.Location.Y);
                this.btnSave.Location = new Point(this.btnSave.Location.X - 50, this.btnSave.Location.Y);
                this.btnPrint.Location = new Point(this.btnPrint.Location.X - 50, this.btnPrint.Location.Y);
                this.btnExport.Location = new Point(this.btnExport.Location.X - 50, this.btnExport.Location.Y);
                this.btnLook.Location = new Point(this.btnLook.Location.X - 50, this.btnLook.Location.Y);
                this.btnTranfer.Location = new Point(this.btnTranfer.Location.X - 50, this.btnTranfer.Location.Y);
            }
            //增加正式这边的批量功能
            if (",ADV9,ZY9,ADV10,YD01,BALANCETOOLDIR:XLS,".Contains("," + Km_BalanceParm.VsersionSet + ","))
            {
                this.cBoxNew.Visible = true;
            }
            // Setting Checked raises CheckedChanged when the value changes. That handler writes
            // new_data back to the ini file and enables or disables the filter controls.
            this.cBoxNew.Checked = Km_BalanceParm.NewData == "1" ? true : false;
        }



        private void dgv_item_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
        }
        private void dgv_item_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex > -1 && e.ColumnIndex > -1)
            {
                DataGridView dgv = (DataGridView)sender;
                if (dtItem.Rows.Count == 0)
                {
                    return;
                }
                if (dtItem.Rows.Count <= e.RowIndex)
                {
                    return;
                }
                if (dgv.Columns[e.ColumnIndex].Name == "item_no")
                {
                    string strValue = dtItem.Rows[e.RowIndex]["item_no"].ToString().Trim();
                    return;
                }
            }
        }

        /// <summary>
        /// Looks up an item after item_no (mode C21), item_subno (C22) or item_name (C24) has been
        /// edited, and fills row e.RowIndex from the result. It then appends an empty row and
        /// starts editing its item_subno cell. Web versions go through GetBLDData in edit mode; the
        /// others use Km_BalanceDao and show a chooser when there are several matches. Edits to
        /// other columns are ignored.
        /// </summary>
        private void dgv_item_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex > -1 && e.ColumnIndex > -1)
            {
                DataGridView dgv = (DataGridView)sender;
                if (dtItem.Rows.Count == 0)
                {
                    return;
                }
                // Edits that fall beyond dtItem's rows, such as on the grid's new-row placeholder,
                // are ignored.
                if (dtItem.Rows.Count <= e.RowIndex)
                {
                    return;
                }
                string itemNo = "";
                string mode = "";
                Km_IniFile km_IniFile = new Km_IniFile();

                if (dgv.Columns[e.ColumnIndex].Name == "item_no")
                {
                    itemNo = dtItem.Rows[e.RowIndex]["item_no"].ToString().Trim();
                    // Duplicate handling follows item_same in the app ini. "1" asks each time;
                    // answering Yes writes "0" so later duplicates are accepted without asking,
                    // and No clears the typed code.
                    if (dtItem.Select("item_no = '" + itemNo + "'").Length != 0)
                    {
                        if (km_IniFile.ReadStringByFile(Km_BalanceParm.IniFileName, "app_env", "item_same", "1") == "1")
                        {
                            MessageBoxButtons messBoxButton = MessageBoxButtons.YesNo;
                            if (MessageBox.Show("编码为" + itemNo + "的商品已存在,是否允许重复输入？\n\n" + "<是> -- 系统将把重复输入的商品信息当作有效数据，以后不再提示；\n" + "<否> -- 清除当前输入的编码信息，重复输入时将会提示。", "提示信息", messBoxButton) == DialogResult.Yes)
                            {
                                km_IniFile.WriteStringByFile(Km_BalanceParm.IniFileName, "app_env", "item_same", "0");
                            }
                            else
                            {
                                dtItem.Rows[e.RowIndex]["item_no"] = "";
                                return;
                            }
                        }
                    }
                    mode = "C21";
                }
                else if (dgv.Columns[e.ColumnIndex].Name == "item_subno")
                {
                    mode = "C22";
                    itemNo = dtItem.Rows[e.RowIndex]["item_subno"].ToString().Trim();
                }
                else if (dgv.Columns[e.ColumnIndex].Name == "item_name")
                {
                    mode = "C24";
                    itemNo = dtItem.Rows[e.RowIndex]["item_name"].ToString().Trim();
                    // For WX, a name search also sets n_wcf_is_itemname to "1".
                    if (Km_BalanceParm.VsersionSet == "WX")
                    {
                        Km_BalanceParm.n_wcf_is_itemname = "1";
                    }
                    //编码
                    if (Km_BalanceParm.VsersionSet == "BLD" || Km_BalanceParm.VsersionSet == "WX" || Km_BalanceParm.VsersionSet == "XWZX" || Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:XLS" || Km_BalanceParm.VsersionSet == "YY" || Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:HMY")
                    {
                        // Names are percent-encoded for the web versions because they go into the
                        // URL as BarCode; UrlEncode upper-cases the escapes.
                        itemNo = UrlEncode(itemNo, Encoding.UTF8);
                    }
                }
                else
                {
                    return;
                }
                //如果输入空格，返回不操作
                if (string.IsNullOrEmpty(itemNo))
                {
                    // An empty value after trimming leaves the row unchanged and appends no new
                    // row.
                    return;
                }
                if (mode != "")
                {
                    #region BLD系列秤

                    // Web versions repeat ScanSxItem's branch check and empty-filter handling, but
                    // always send the typed value as BarCode, with no sheet or incremental
                    // variants.
                    if (Km_BalanceParm.VsersionSet == "BLD" || Km_BalanceParm.VsersionSet == "WX" || Km_BalanceParm.VsersionSet == "XWZX" || Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:XLS" || Km_BalanceParm.VsersionSet == "YY" || Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:HMY")
                    {
                        string supNo = tBoxSupNo.Text.Trim();
                        string classNo = tBoxClassNo.Text.Trim();
                        string branch = Km_BalanceParm.Branch;
                        
                        if (string.IsNullOrWhiteSpace(branch))
                        {
                            MessageBox.Show("机构编码不能为空！请先到【传称设置】页面配置【仓库/卖场编码】");
                            return;
                        }

                        string req_branchNo = branch;
                        string req_classNo;
                        if (string.IsNullOrWhiteSpace(classNo))
                        {
                            req_classNo = "\"\"";
                            if (Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:XLS" || Km_BalanceParm.VsersionSet == "YY" || Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:HMY")
                            {
                                req_classNo = "";
                            }
                        }
                        else
                        {
                            req_classNo = classNo;
                        }
                        string req_supNo;
                        if (string.IsNullOrWhiteSpace(supNo))
                        {
                            req_supNo = "\"\"";
                            if (Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:XLS" || Km_BalanceParm.VsersionSet == "YY" || Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:HMY")
                            {
                                req_supNo = "";
                            }
                        }
                        else
                        {
                            req_supNo = supNo;
                        }


                        string reqUrl;
                        if (Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:XLS")
                        {
                            reqUrl = Km_BalanceParm.WebUrl + "/web/api/xinlingshou/sync/printPriceTagService.svc/getFreshItemInfo?merchantId=" + Km_BalanceParm.merchanId + "&userId=" + Km_BalanceParm.userId + "&branchId=" + req_branchNo + "&itemClsId=" + req_classNo + "&supplierId=" + req_supNo + "&barCode=" + itemNo;
                        }
                        else if (Km_BalanceParm.VsersionSet == "YY")
                        {
                            reqUrl = Km_BalanceParm.WebUrl + "/api/FreshFoodLegend/GetFreshItemInfo?BranchId=" + req_branchNo + "&ItemClsId=" + req_classNo + "&SupplierId=" + req_supNo + "&BarCode=" + itemNo;
                        }
                        else if (Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:HMY")
                        {
                            reqUrl = Km_BalanceParm.WebUrl + "/api/goods/scale/item/list/v1?MerchantId=" + Km_BalanceParm.merchanId + "&BranchId=" + req_branchNo + "&ItemClsId=" + req_classNo + "&SupplierId=" + req_supNo + "&BarCode=" + itemNo;
                        }
                        else
                        {
                            reqUrl = Km_BalanceParm.WebUrl + "/PrintPriceTagService.svc/GetFreshItemInfo/BranchId=" + req_branchNo + "/ItemClsId=" + req_classNo + "/SupplierId=" + req_supNo + "/BarCode=" + itemNo;
                        }
                        // Edit mode writes the first returned item into this row and appends any
                        // further items at the end of the table.
                        GetBLDData(reqUrl, "edit", e.RowIndex);
                    }

                    #endregion
                    else
                    {
                        DataTable itemDetail = Km_BalanceDao.GetItemInfoByMode(mode, Km_BalanceParm.Branch, itemNo, "", ref errMsg);
                        // With several matches, the search is recorded in the gs_ fields for the
                        // chooser form, the edited row is removed, and each chosen item is
                        // appended the same way as in btnAdd_Click.
                        if (itemDetail.Rows.Count > 1)
                        {
                            Km_BalanceParm.gs_item = "1";
                            Km_BalanceParm.gs_mode = mode;
                            Km_BalanceParm.gs_input = itemNo;
                            Km_ChooseItemForm km_ChooseItemForm = new Km_ChooseItemForm(itemDetail);//非模糊查询
                            km_ChooseItemForm.ShowDialog();
                            //自定义添加多个商品的功能
                            if (km_ChooseItemForm.DialogResult == DialogResult.Yes)
                            {
                                //当前回车行删除
                                dtItem.Rows.RemoveAt(dgv_item.CurrentRow.Index);
                                //自定义添加多个商品的功能
                                for (int i = 0; i < km_ChooseItemForm.items.Count; i++)
                                {
                                    string item = km_ChooseItemForm.items[i].ToString();
                                    DataTable dtRepeat = Km_BalanceDao.GetItemInfoByMode("C21", Km_BalanceParm.Branch, item, "", ref errMsg);
                                    if (dtRepeat.Rows.Count > 0)
                                    {
                                        DataRow dataRow = dtRepeat.Rows[0];
                                        DataRow dr = dtItem.NewRow();
                                        this.SetDefaultValue(ref dataRow, dtItem.Rows.Count);
                                        dr.ItemArray = dtRepeat.Rows[0].ItemArray;
                                        dtItem.Rows.Add(dr);
                                        this.Weighting(dtItem.Rows.Count - 1, null);
                                    }
                                }
                                // gs_item and gs_input are reset after the choice; gs_mode keeps
                                // its last value.
                                Km_BalanceParm.gs_item = "";
                                Km_BalanceParm.gs_input = "";
                                Km_BalanceParm.gs_input = "";
                                //需要修正序号
                                if (dtItem.Rows.Count > 0)
                                {
                                    // Rows from the current grid row onwards are renumbered to
                                    // their position plus one.
                                    for (int j = dgv_item.CurrentRow.Index; j < dtItem.Rows.Count; j++)
                                    {
                                        dtItem.Rows[j]["rownumber"] = (j + 1);
                                    }
                                }
                            }
                        }
                        else if (itemDetail.Rows.Count > 0)
                        {
                            // A single match overwrites the edited row in place. SetDefaultValue
                            // runs on the lookup row first, so the positional ItemArray copy
                            // already has rownumber in column 0 and the computed defaults.
                            DataRow dr = itemDetail.Rows[0];
                            this.SetDefaultValue(ref dr, e.RowIndex);
                            this.dtItem.Rows[e.RowIndex].ItemArray = itemDetail.Rows[0].ItemArray;
                            // Weighting without a type uses the first configured balance type.
                            this.Weighting(e.RowIndex);
                        }
                        else
                        {
                            //未匹配不处理
                            MessageBox.Show("商品不存在！", "提示信息");
                            // When nothing matches, the typed value stays in the row and no new
                            // empty row is appended.
                            return;
                        }
                    }

                    #region 垄链秤的plu、hotkey，通过读取本地配置文件获取
                    // PLU and hotkey overrides are read using the row's final item_no, after the
                    // lookup has replaced the row's content.
                    string ls_pluno = "";
                    string ls_itemno = "";
                    ls_itemno = dtItem.Rows[e.RowIndex]["item_no"].ToString().Trim();
                    if (Km_BalanceParm.item_zdypluno == "1")
                    {
                        ls_pluno = km_IniFile.ReadStringByFile(Km_BalanceParm.balance_pluno_filename, "item_plu", "plu" + ls_itemno, "");
                        if (ls_pluno != "")
                        {
                            dtItem.Rows[e.RowIndex]["id"] = ls_pluno;
                        }
                    }
                    if (Km_BalanceParm.HotKey == "YES")
                    {
                        ls_pluno = km_IniFile.ReadStringByFile(Km_BalanceParm.balance_pluno_filename, "hotkey", "plu" + ls_itemno, "");
                        if (ls_pluno != "")
                        {
                            dtItem.Rows[e.RowIndex]["flow_id"] = ls_pluno;
                        }
                    }
                    #endregion

                    // Every successful lookup ends by appending an empty row and moving editing to
                    // its item_subno cell, so codes can be entered one after another.
                    DataRow drNew = dtItem.NewRow();
                    dtItem.Rows.Add(drNew);
                    dgv_item.CurrentCell = dgv_item.Rows[dtItem.Rows.Count - 1].Cells["item_subno"];
                    dgv_item.BeginEdit(true);
                }
            }
        }

        /// <summary>
        /// Manual transfer. It drops empty rows, warns about unusual barcodes, asks for the target
        /// scales, and then sends dtItem. The two externally handled types run first on the UI
        /// thread; the rest run in BalanceTrans on a worker thread, which returns through Invoke to
        /// hide the busy indicator, show messages and store the incremental point.
        /// </summary>
        private void btnTranfer_Click(object sender, EventArgs e)
        {
            string rMsg_other = "";
            if (btrans == true)
                return;
            // 删除空行
            this.DeleteEmptyRow();
            if (this.dtItem.Rows.Count <= 0)
            {
                MessageBox.Show("没有可导出的数据！", "提示");
                return;
            }
            // The barcode check only warns and the transfer continues either way; result is then
            // reused for the transfer messages.
            string result = this.CheckItemSubno();
            if (result.Length > 0)
            {
                MessageBox.Show(result, "提示");
            }
            if (Km_BalanceParm.ListBalanceType.Count <= 0)
            {
                MessageBox.Show("请先设置秤类型！", "提示");
                return;
            }
            Km_ChooseIPForm km_ChooseIPForm = new Km_ChooseIPForm();
            km_ChooseIPForm.ShowDialog();
            //如果选项为否，则直接返回
            if (km_ChooseIPForm.DialogResult == DialogResult.No)
            {
                // Only an explicit No cancels; any other dialog result continues with the
                // transfer.
                return;
            }
            this.pictureBox1.Location = new Point(297, 163);
            this.label1.Location = new Point(275, 312);
            // btrans is set before any work starts, so a second click and timerTrans_Tick both
            // return early until HideWait clears it.
            btrans = true;
            // The grid is read-only while dtItem is being sent and is made editable again in the
            // Invoke callback.
            dgv_item.ReadOnly = true;
            Km_Log.WriteLog("即将执行手工传称处理，行数：" + dtItem.Rows.Count.ToString());
            if (dtItem.Rows.Count > 0)
            {

                for (int j = 0; j < Km_BalanceParm.ListBalanceType.Count; j++)
                {
                    string bt = Km_BalanceParm.ListBalanceType[j].strKey;
                    // These two balance types are sent by BalanceTrans_Other before the worker
                    // starts, and BalanceTrans does not send them. The call sits inside the loop,
                    // so it runs once for each matching entry.
                    if (bt == "1801:壹佳一C-L1" || bt == "1901:辉宏-HR0015")
                    {
                        //需要单独处理那两种秤类型，都是调用第三方的。
                        rMsg_other = this.BalanceTrans_Other();
                    }
                }
                // The worker captures result and rMsg_other. Invoke runs the closing steps on the
                // UI thread and blocks the worker until they finish.
                var t = new Thread(delegate ()
                {
                    result = this.BalanceTrans();
                    // 主线程中执行一个委托
                    this.Invoke(new Action(() =>
                    {
                        HideWait();
                        dgv_item.ReadOnly = false;
                        if (result.Length > 0 || rMsg_other.Length > 0)
                        {
                            // Messages are shown only when automatic, DWT and timed transfer are
                            // all off; otherwise the errors are not displayed.
                            if (Km_BalanceParm.AutoTrans == "0" && Km_BalanceParm.DWT_Trans == "0" && Km_BalanceParm.GD_Trans == "0")
                            {
                                MessageBox.Show(rMsg_other + result, "提示");
                            }
                        }
                        UpdatePoint();
                    }));
                });
                t.Start();
            }
        }

        /// <summary>
        /// 删除空行
        /// 一律删除商品编码和条码都为空的行
        /// </summary>
        private void DeleteEmptyRow()
        {
            if (this.dtItem.Rows.Count == 0)
            {
                return;
            }
            // The loop runs backwards so RemoveAt does not shift rows that have not been visited
            // yet.
            for (int i = this.dtItem.Rows.Count - 1; i >= 0; i--)
            {
                // A DBNull value is not null but converts to an empty string, so the IsNullOrEmpty
                // test covers it.
                if (this.dtItem.Rows[i]["item_no"] == null || string.IsNullOrEmpty(this.dtItem.Rows[i]["item_no"].ToString()))
                {
                    if (this.dtItem.Rows[i]["item_subno"] == null || string.IsNullOrEmpty(this.dtItem.Rows[i]["item_subno"].ToString()))
                    {
                        this.dtItem.Rows.RemoveAt(i);
                    }
                }
            }
            // AcceptChanges commits the removals so dtItem holds no rows in the Deleted state.
            this.dtItem.AcceptChanges();
        }

        /// <summary>
        /// 营运传称方案
        /// </summary>
        /// <returns></returns>
        private string BalanceTrans()
        {
            try
            {
                string rMsg = "";
                foreach (DataDisplayValue dv in Km_BalanceParm.ListBalanceType)
                {
                    string BalanceType = dv.strKey;

                    #region 初始化称重标识

                    // Re-flagging per type is needed because Weighting writes different unit codes
                    // depending on the balance type.
                    if (dtItem.Rows.Count > 0)
                    {
                        for (int i = 0; i < dtItem.Rows.Count; i++)
                        {
                            this.Weighting(i, BalanceType);
                        }
                    }

                    #endregion


                    #region 执行传称
                    if (BalanceType == "1801:壹佳一C-L1" || BalanceType == "1901:辉宏-HR0015")
                    {
                        //需要单独处理那两种秤类型，都是调用第三方的。
                        TelvaTo.VeltaRenlass YLBalance = TelvaTo.Km_Balance_Factory.balance;
                        // For the externally handled types, only the Messages of the current
                        // factory instance is made non-null; BalanceTrans_Other does the sending.
                        YLBalance.Messages = YLBalance.Messages ?? "";
                    }
                    else
                    {
                        // The static factory instance is dropped before GetInstance, so a new
                        // object for this type replaces any earlier one, including one made by
                        // BalanceTrans_Other.
                        veltaren.TelvaTo.Km_Balance_Factory.balance = null;
                        veltaren.TelvaTo.Km_Balance_Factory.GetInstance(BalanceType);
                        TelvaTo.Km_Balance_Factory.balance.Messages = "";
                        // Target addresses come from the instance's ini file. The transfer runs
                        // only when at least one address has IsChoose "1"; otherwise this type is
                        // skipped without a message.
                        Km_BalanceParm.ListIPAddress = veltaren.TelvaTo.Km_Balance_Factory.balance.GetIpByIniFile();
                        //获取配置的地址
                        if (Km_BalanceParm.ListIPAddress != null && Km_BalanceParm.ListIPAddress.Count != 0 && Km_BalanceParm.ListIPAddress.Find(x => x.IsChoose == "1") != null)
                        {
                            #region 营运生鲜方案

                            //执行传称方法------营运
                            veltaren.TelvaTo.Km_Balance_Factory.balance.Balance_Trans(dtItem);

                            #endregion


                            //获取返回信息
                            if (veltaren.TelvaTo.Km_Balance_Factory.balance.Err.Count > 0)
                            {
                                // Empty error strings are left out, and each kept one ends with a
                                // newline.
                                foreach (string err in veltaren.TelvaTo.Km_Balance_Factory.balance.Err)
                                {
                                    if (err != "")
                                    {
                                        rMsg = rMsg + err + "\n";
                                    }
                                }
                            }


                        }
                    }

                    #endregion

                }
                return rMsg;
            }
            catch (Exception ex)
            {
                // Any exception ends the loop for all remaining types; the message is stored on
                // the current factory instance and returned.
                veltaren.TelvaTo.Km_Balance_Factory.balance.Messages = "BalanceTrans 执行传称异常:\r\n" + ex.Message;
                return veltaren.TelvaTo.Km_Balance_Factory.balance.Messages;
            }
        }

        /// <summary>
        /// 要压力秤动态库的秤的执行方案
        /// </summary>
        /// <returns></returns>
        private string BalanceTrans_Other()
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                foreach (DataDisplayValue dv in Km_BalanceParm.ListBalanceType)
                {
                    string BalanceType = dv.strKey;
                    #region 初始化称重标识

                    if (dtItem.Rows.Count > 0)
                    {
                        for (int i = 0; i < dtItem.Rows.Count; i++)
                        {
                            this.Weighting(i, BalanceType);
                        }
                    }
                    #endregion

                    #region 执行传称
                    if (BalanceType == "1801:壹佳一C-L1" || BalanceType == "1901:辉宏-HR0015")
                    {
                        //传称前参数选择
                        veltaren.TelvaTo.Km_Balance_Factory.balance = null;
                        veltaren.TelvaTo.Km_Balance_Factory.GetInstance(BalanceType);
                        TelvaTo.Km_Balance_Factory.balance.Messages = "";
                        Km_BalanceParm.ListIPAddress = veltaren.TelvaTo.Km_Balance_Factory.balance.GetIpByIniFile();
                        //获取配置的地址
                        if (Km_BalanceParm.ListIPAddress != null && Km_BalanceParm.ListIPAddress.Count != 0 && Km_BalanceParm.ListIPAddress.Find(x => x.IsChoose == "1") != null)
                        {
                            //执行传称方法--壹佳一C 
                            veltaren.TelvaTo.Km_Balance_Factory.balance.Balance_Trans(dtItem);


                            if (veltaren.TelvaTo.Km_Balance_Factory.balance.Err.Count > 0)
                            {
                                foreach (string err in veltaren.TelvaTo.Km_Balance_Factory.balance.Err)
                                {
                                    if (err != "")
                                    {
                                        sb.AppendLine(err);
                                    }
                                }
                                // Messages is overwritten with all errors collected so far, so
                                // with both types configured it ends up holding the errors of
                                // both.
                                veltaren.TelvaTo.Km_Balance_Factory.balance.Messages = sb.ToString();
                            }

                        }
                    }
                    #endregion

                }
                if (veltaren.TelvaTo.Km_Balance_Factory.balance.Messages == null)
                {
                    veltaren.TelvaTo.Km_Balance_Factory.balance.Messages = "";
                }
                return veltaren.TelvaTo.Km_Balance_Factory.balance.Messages;
            }
            catch (Exception ex)
            {
                veltaren.TelvaTo.Km_Balance_Factory.balance.Messages = "BalanceTrans_Other 执行传称异常:\r\n" + ex.Message;
                return veltaren.TelvaTo.Km_Balance_Factory.balance.Messages;
            }
        }

        /// <summary>
        /// Stores the incremental flag in new_data and mirrors it into Km_BalanceParm.NewData. In
        /// incremental mode the supplier and class filters are cleared and disabled, so incremental
        /// requests carry empty filters.
        /// </summary>
        private void cBoxNew_CheckedChanged(object sender, EventArgs e)
        {
            Km_IniFile km_IniFile = new Km_IniFile();
            if (cBoxNew.Checked)
            {
                km_IniFile.WriteStringByFile(Km_BalanceParm.IniFileName, "app_env", "new_data", "1");
                Km_BalanceParm.NewData = "1";
                this.btnSup.Enabled = false;
                this.btnClass.Enabled = false;
                this.tBoxSupNo.Enabled = false;
                this.tBoxSupName.Enabled = false;
                this.tBoxClassNo.Enabled = false;
                this.tBoxClassName.Enabled = false;

                this.tBoxSupNo.Text = "";
                this.tBoxSupName.Text = "";
                this.tBoxClassNo.Text = "";
                this.tBoxClassName.Text = "";

            }
            else
            {
                km_IniFile.WriteStringByFile(Km_BalanceParm.IniFileName, "app_env", "new_data", "0");
                Km_BalanceParm.NewData = "0";
                this.btnSup.Enabled = true;
                this.btnClass.Enabled = true;
                this.tBoxSupNo.Enabled = true;
                this.tBoxSupName.Enabled = true;
                this.tBoxClassNo.Enabled = true;
                this.tBoxClassName.Enabled = true;
            }
        }

        private void btnAlterWCF_Click(object sender, EventArgs e)
        {
            // Opens the web address dialog modally.
            Km_WebAddressForm km_WebAddressForm = new Km_WebAddressForm();
            km_WebAddressForm.ShowDialog();
            var tempResult = km_WebAddressForm.DialogResult;
        }

        /// <summary>
        /// Decides on each tick whether to run an automatic transfer: Timer_dwt reports a transfer
        /// request, the plain automatic mode counts ticks, and Timer_gd is asked only when
        /// Timer_dwt did not request one. When a transfer is due, dtItem is reloaded through
        /// ScanSxItem and sent like in btnTranfer_Click, without the barcode check or the
        /// confirmation dialog.
        /// </summary>
        private void timerTrans_Tick(object sender, EventArgs e)
        {

            // A tick is skipped while a transfer is running, while no branch is set, or after a
            // scan reported a missing branch.
            if (btrans == true)
                return;
            if (string.IsNullOrWhiteSpace(Km_BalanceParm.Branch) || berror == true)
                return;
            bool bresult = false;
            // Timer_dwt is called on every tick; when DWT transfer is off it returns 0.
            int pd_dwt = Timer_dwt(timerTrans.Interval);
            if (pd_dwt == 1)
            {
                bresult = true;
            }
            if (Km_BalanceParm.AutoTrans == "1")
            {
                // With a 2-second timer, the Interval setting is counted in ticks. Interval "10"
                // gives 10 * 1000 / 2000 = 5, so every fifth tick transfers and secsum goes back
                // to 1. With any other timer interval every tick transfers. This branch overrides
                // a request from Timer_dwt.
                if (timerTrans.Interval == 2000)
                {
                    if (((Convert.ToInt32(Km_BalanceParm.Interval) * 1000) / Convert.ToInt32(timerTrans.Interval)) == secsum)
                    {
                        secsum = 1;
                        bresult = true;
                    }
                    else
                    {
                        secsum = secsum + 1;
                        bresult = false;
                    }
                }
                else
                {
                    bresult = true;
                }
            }
            // Timed transfer is polled only when Timer_dwt did not ask for a transfer, so only one
            // of the two can fire on a given tick.
            if (pd_dwt == 0 && Timer_gd(timerTrans.Interval) == 1)
            {
                bresult = true;
            }
            if (bresult == false)
                return;
            this.pictureBox1.Location = new Point(297, 163);
            this.label1.Location = new Point(275, 312);
            btrans = true;
            // ScanSxItem reloads and rebinds dtItem before the send. With a missing branch it
            // returns early and sets berror.
            this.ScanSxItem("");
            Km_Log.WriteLog("即将执行自动传称处理，行数:" + dtItem.Rows.Count.ToString());
            if (dtItem.Rows.Count > 0)
            {
                for (int j = 0; j < Km_BalanceParm.ListBalanceType.Count; j++)
                {
                    string bt = Km_BalanceParm.ListBalanceType[j].strKey;
                    if (bt == "1801:壹佳一C-L1" || bt == "1901:辉宏-HR0015")
                    {
                        //需要单独处理那两种秤类型，都是调用第三方的。
                        this.BalanceTrans_Other();
                        // The externally handled types are sent on the UI thread here, followed by
                        // a one-second pause, HideWait and UpdatePoint.
                        Thread.Sleep(1000);
                        HideWait();
                        UpdatePoint();
                    }
                }
                // The worker waits three seconds after BalanceTrans, then hides the busy indicator
                // and stores the point on the UI thread.
                var t = new Thread(() =>
                {
                    this.BalanceTrans();
                    Thread.Sleep(3000);
                    // 主线程中执行一个委托
                    this.Invoke(new Action(() =>
                    {
                        HideWait();
                        UpdatePoint();
                    }));
                });
                t.Start();
            }
            else
            {

                // With nothing to send, a worker still marshals HideWait, so the btrans flag set
                // above is cleared.
                var t = new Thread(() =>
                {
                    // 主线程中执行一个委托
                    this.Invoke(new Action(() =>
                    {
                        HideWait();
                    }));
                });
                t.Start();
            }
        }


        /// <summary>
        /// 隐藏等待控件
        /// </summary>
        public void HideWait()
        {
            // Moves the busy indicator back to its idle position and clears btrans, which allows
            // manual and timed transfers again.
            this.pictureBox1.Location = new Point(1274, 122);
            this.label1.Location = new Point(1279, 315);
            btrans = false;
        }

        /// <summary>
        /// 启动自动传称
        /// </summary>
        /// <param name="time"></param>
        public void AutoTrans(int time)
        {
            // Configures timerTrans from the settings; time is in seconds. Full automatic mode
            // disables the editing buttons; DWT or timed mode starts the timer and leaves the
            // buttons alone; otherwise the timer stops and the buttons are enabled. For example,
            // time 2 gives a 2000 ms interval, which makes timerTrans_Tick count ticks against
            // Km_BalanceParm.Interval.
            if (Km_BalanceParm.AutoTrans == "1")
            {
                //自动传称启动
                this.btnScan.Enabled = false;
                this.btnClear.Enabled = false;
                this.btnAdd.Enabled = false;
                this.btnInsert.Enabled = false;
                this.btnDelete.Enabled = false;
                this.btnSave.Enabled = false;
                this.btnPrint.Enabled = false;
                this.btnExport.Enabled = false;
                this.btnLook.Enabled = false;
                this.btnTranfer.Enabled = false;
                timerTrans.Interval = time * 1000;
                this.timerTrans.Start();
            }
            else if (Km_BalanceParm.DWT_Trans == "1" || Km_BalanceParm.GD_Trans == "1")
            {
                timerTrans.Interval = time * 1000;
                this.timerTrans.Start();
            }
            else
            {
                timerTrans.Stop();
                this.btnScan.Enabled = true;
                this.btnClear.Enabled = true;
                this.btnAdd.Enabled = true;
                this.btnInsert.Enabled = true;
                this.btnDelete.Enabled = true;
                this.btnSave.Enabled = true;
                this.btnPrint.Enabled = true;
                this.btnExport.Enabled = true;
                this.btnLook.Enabled = true;
                this.btnTranfer.Enabled = true;
            }
        }

        private int Timer_dwt(int time)
        {

            // Checks this branch's request record in ma_t_kmbalance, directly through Km_SqlHelper
            // for ZY9, ADV9, ADV10 and YD01, or through the web service for WX,
            // BALANCETOOLDIR:XLS, BLD and YY. It returns 1 only when a transfer was requested. A
            // missing record is created, a flag of "0" only refreshes ExecDate, and any other flag
            // is reset to "0" and counts as a request.
            Km_IniFile km_IniFile = new Km_IniFile(Km_BalanceParm.IniFileName);
            string TransferFlag = "";
            string DataTime = "";
            long Lastinter = 0;
            string strsql = "";
            string ReturnInfo = "";
            // The timestamp includes milliseconds and goes into the web query strings below
            // without escaping.
            DataTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
            string WcfUrl = Km_BalanceParm.WebUrl;
            // For WX and BLD the service path is added when the base URL lacks it: a base ending
            // in "/" gets "PrintPriceTagService.svc/", otherwise "/PrintPriceTagService.svc/". For
            // YY, trailing slashes are trimmed and "/api/FreshFoodLegend/" is appended.
            if ("/WX/BLD/".IndexOf(Km_BalanceParm.VsersionSet) > 0)
            {
                if (!WcfUrl.Contains("PrintPriceTagService.svc"))
                {
                    if (!WcfUrl.EndsWith("/"))
                    {
                        WcfUrl += "/PrintPriceTagService.svc/";
                    }
                    else
                    {
                        WcfUrl += "PrintPriceTagService.svc/";
                    }
                }
            }
            else if (Km_BalanceParm.VsersionSet == "YY")
            {
                WcfUrl = WcfUrl.TrimEnd('/') + "/api/FreshFoodLegend/";
            }
            // The slash-delimited list is searched with IndexOf, so a version is accepted when its
            // name occurs after the leading slash, and DWT_Trans must be "1".
            if ("/ZY9/ADV9/ADV10/WX/YD01/BALANCETOOLDIR:XLS/BLD/YY/".IndexOf(Km_BalanceParm.VsersionSet) > 0 && Km_BalanceParm.DWT_Trans == "1")
            {
                // The time of the last request is kept in LastBalanceDatetime of the app ini; when
                // it is empty, the current time is used.
                Km_BalanceParm.LastBalanceDatetime = km_IniFile.ReadString("app_env", "LastBalanceDatetime", "");
                if (string.IsNullOrEmpty(Km_BalanceParm.LastBalanceDatetime))
                {
                    Km_BalanceParm.LastBalanceDatetime = DataTime;
                }
                // Versions outside the web list query SQL Server directly. Lastinter is the number
                // of seconds from ExecDate to the server's current time.
                if ("/WX/BALANCETOOLDIR:XLS/BLD/YY/".IndexOf(Km_BalanceParm.VsersionSet) == -1)
                {
                    string Xbranchno = "00";
                    if (!string.IsNullOrEmpty(Km_BalanceParm.Branch))
                    {
                        Xbranchno = Km_BalanceParm.Branch;
                    }
                    strsql = "select TransferFlag,DATEDIFF(SECOND ,ExecDate ,GETDATE()) as Lastinter,DATEDIFF(SECOND,ExecDate,@LastTime) as Lastinter1    from ma_t_kmbalance where programname = 'km_balance.exe' and BranchNo = @BranchNo";
                    DataTable dt = Km_SqlHelper.QueryData(strsql, new SqlParameter[] { new SqlParameter("@BranchNo", Xbranchno), new SqlParameter("@LastTime", Convert.ToDateTime(Km_BalanceParm.LastBalanceDatetime)) });
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        TransferFlag = dt.Rows[0]["TransferFlag"].ToString();
                        Lastinter = Convert.ToInt32(dt.Rows[0]["Lastinter"]);
                        int Lastinter1 = Convert.ToInt32(dt.Rows[0]["Lastinter1"]);
                    }
                }
                else//框架
                {
                    // Web versions call GetllBalanceDate with the current and last times.
                    // BALANCETOOLDIR:XLS uses its own endpoint with serverFlag 1, where Timer_gd
                    // sends 2.
                    string req = WcfUrl + "GetllBalanceDate?ls_now=" + DataTime + "&ls_LastBalanceDatetime=" + Km_BalanceParm.LastBalanceDatetime + "&BranchNo=" + Km_BalanceParm.Branch;
                    if (Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:XLS")
                    {
                        req = string.Format(WcfUrl+"/web/api/xinlingshou/sync/printPriceTagService.svc/getWeighDataByMerchanIdAndBranchId?merchantId={0}&branchId={1}&runTime={2}&saidTime={3}&serverFlag={4}", Km_BalanceParm.merchanId, Km_BalanceParm.Branch, DataTime, Km_BalanceParm.LastBalanceDatetime, "1");
                    }
                    ReturnInfo = RequestHelper.SendRequest(req, ref ReturnInfo);
                    if (ReturnInfo.Length > 0)
                    {
                        if (Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:XLS")
                        {
                            // BALANCETOOLDIR:XLS answers with an ArrayOfSendScaleEntity document
                            // read by XPath; the other versions return element text that
                            // GetXMLNode finds. An empty run_time counts as 0 seconds.
                            TransferFlag = XMLDeserialize(ReturnInfo, "ArrayOfSendScaleEntity/SendScaleEntity/auto_flag");
                            Lastinter = XMLDeserialize(ReturnInfo, "ArrayOfSendScaleEntity/SendScaleEntity/run_time") == "" ? 0 : Convert.ToInt32(XMLDeserialize(ReturnInfo, "ArrayOfSendScaleEntity/SendScaleEntity/run_time"));
                            int LastInter1 = XMLDeserialize(ReturnInfo, "ArrayOfSendScaleEntity/SendScaleEntity/said_time") == "" ? 0 : Convert.ToInt32(XMLDeserialize(ReturnInfo, "ArrayOfSendScaleEntity/SendScaleEntity/said_time"));
                        }
                        else{
                            TransferFlag = GetXMLNode(ReturnInfo, "ls_TransferFlag");
                            Lastinter = GetXMLNode(ReturnInfo, "ll_lastinter") == "" ? 0 : Convert.ToInt32(GetXMLNode(ReturnInfo, "ll_lastinter")) ;
                            int Lastinter1 = GetXMLNode(ReturnInfo, "ll_lastinter1") == "" ? 0: Convert.ToInt32(GetXMLNode(ReturnInfo , "ll_lastinter1"));
                        }
                    }
                }
                // No flag means no record exists yet: one is inserted with flag "0", and this tick
                // does not transfer.
                if (string.IsNullOrEmpty(TransferFlag))
                {
                    if ("/WX/BALANCETOOLDIR:XLS/BLD/WX/YY/".IndexOf(Km_BalanceParm.VsersionSet) == -1)
                    {
                        // This is the parameterised insert for the direct SQL path. A successful
                        // insert returns 0; on failure the error text goes to ReturnInfo and the
                        // method still ends with 0.
                        strsql = "insert into ma_t_kmbalance(ProgramName,BranchNo,ProgramVersion,ExecDate,TransferFlag) values('km_balance.exe',@BranchNo,'',getdate(),'0')";
                        if (Km_SqlHelper.UpdateData(strsql, new SqlParameter[] { new SqlParameter("@BranchNo", Km_BalanceParm.Branch ?? "") }))
                        {
                            return 0;
                        }
                        else
                        {
                            ReturnInfo = Km_SqlHelper.errormsg;
                        }
                    }
                    else
                    {
                        // For the web versions the SQL text is sent to the service's ExecSql. BLD
                        // and BALANCETOOLDIR:XLS send flag parameters instead, and YY uses a
                        // query-string form.
                        strsql = string.Format("insert into ma_t_kmbalance(ProgramName,BranchNo,ProgramVersion,ExecDate,TransferFlag) values('km_balance.exe','{0}','',getdate(),'0')", Km_BalanceParm.Branch);
                        string req = WcfUrl + "ExecSql/sql=" + strsql;
                        if (Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:XLS")
                        {
                            req = string.Format(WcfUrl+"/web/api/xinlingshou/sync/printPriceTagService.svc/editWeihtLastRunTime?merchantId={0}&branchId={1}&serverFlag={2}", Km_BalanceParm.merchanId ,Km_BalanceParm.Branch , "1");
                        }
                        else if (Km_BalanceParm.VsersionSet == "BLD")
                        {
                            req = string.Format(WcfUrl + "ExecSql?Flag={0}&TransferFlag=&BranchNo={1}", "0", Km_BalanceParm.Branch);
                        }
                        else if (Km_BalanceParm.VsersionSet == "YY")
                        {
                            req = WcfUrl + "ExecSql?sql=" + strsql;
                        }
                        RequestHelper.SendRequest(req, ref ReturnInfo);
                        return 0;
                    }
                }
                else if (TransferFlag == "0")
                {
                    // Flag "0" means no request. ExecDate is refreshed only once Lastinter reaches
                    // 60 seconds, which keeps these writes to about one per minute.
                    if (Lastinter >= 60)
                    {
                        if ("/WX/BALANCETOOLDIR:XLS/BLD/YY/".IndexOf(Km_BalanceParm.VsersionSet) == -1)
                        {
                            // The direct SQL path refreshes ExecDate, and both outcomes lead to a
                            // return value of 0.
                            strsql = "update ma_t_kmbalance set ExecDate=getdate()  where programname = 'km_balance.exe' and branchno=@BranchNo";
                            if (Km_SqlHelper.UpdateData(strsql, new SqlParameter[] { new SqlParameter("@BranchNo", Km_BalanceParm.Branch ?? "") }))
                            {
                                return 0;
                            }
                            else
                            {
                                ReturnInfo = Km_SqlHelper.errormsg;
                            }
                        }
                        else
                        {
                            strsql = string.Format("update ma_t_kmbalance set ExecDate=getdate()  where programname = 'km_balance.exe' and branchno='{0}'", Km_BalanceParm.Branch);
                            string req = WcfUrl + "ExecSql/sql=" + strsql;
                            if (Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:XLS")
                            {
                                req = string.Format(WcfUrl+"/web/api/xinlingshou/sync/printPriceTagService.svc/editWeihtLastRunTime?merchantId={0}&branchId={1}&serverFlag={2}", Km_BalanceParm.merchanId, Km_BalanceParm.Branch, "1");
                            }
                            else if (Km_BalanceParm.VsersionSet == "BLD")
                            {
                                req = string.Format(WcfUrl + "ExecSql?Flag={0}&TransferFlag=&BranchNo={1}", "1", Km_BalanceParm.Branch);
                            }
                            else if (Km_BalanceParm.VsersionSet == "YY")
                            {
                                req = WcfUrl + "ExecSql?sql=" + strsql;
                            }
                            RequestHelper.SendRequest(req, ref ReturnInfo);
                        }
                    }

                }
                else
                {
                    // Any other flag is a transfer request: the flag is reset to "0" and 1 is
                    // returned. Only the web path also moves LastBalanceDatetime to this tick's
                    // time.
                    if ("/WX/BALANCETOOLDIR:XLS/BLD/YY/".IndexOf(Km_BalanceParm.VsersionSet) == -1)
                    {
                        strsql = "update ma_t_kmbalance set ExecDate=getdate(),TransferFlag='0'  where programname = 'km_balance.exe' and branchno=@BranchNo";
                        if (Km_SqlHelper.UpdateData(strsql, new SqlParameter[] { new SqlParameter("@BranchNo", Km_BalanceParm.Branch ?? "") }))
                        {
                            return 1;
                        }
                        else
                        {
                            ReturnInfo = Km_SqlHelper.errormsg;
                            return 0;
                        }
                    }
                    else
                    {
                        strsql = string.Format("update ma_t_kmbalance set ExecDate=getdate(),TransferFlag='0'  where programname = 'km_balance.exe' and branchno='{0}'", Km_BalanceParm.Branch);
                        string req = WcfUrl + "ExecSql/sql=" + strsql;
                        if (Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:XLS")
                        {
                            req = string.Format(WcfUrl+"/web/api/xinlingshou/sync/printPriceTagService.svc/editNoWeihtTransferFlag?merchantId={0}&branchId={1}&serverFlag={2}", Km_BalanceParm.merchanId, Km_BalanceParm.Branch, "1");
                        }
                        else if (Km_BalanceParm.VsersionSet == "BLD")
                        {
                            req = string.Format(WcfUrl + "ExecSql?Flag={0}&TransferFlag={1}&BranchNo={2}", "1", "0", Km_BalanceParm.Branch);
                        }
                        else if (Km_BalanceParm.VsersionSet == "YY")
                        {
                            req = WcfUrl + "ExecSql?sql=" + strsql;
                        }
                        RequestHelper.SendRequest(req, ref ReturnInfo);
                        // Only after the reset does the stored last time move forward, so the next
                        // query is measured from this request.
                        km_IniFile.WriteString("app_env", "LastBalanceDatetime", DataTime);
                        return 1;
                    }
                }
            }
            // Reached when DWT transfer is off, the version is not listed, or a refresh was done
            // without a request.
            return 0;
        }

        // 定时传称功能
        private int Timer_gd(int time)
        {
            // Timed transfer, used only for BALANCETOOLDIR:XLS with GD_Trans "1". It follows the
            // same flag protocol as the web path of Timer_dwt, but with serverFlag 2 and its own
            // LastGdDatetime in the app ini. It returns 1 when the service reports a flag that is
            // neither empty nor "0".
            Km_IniFile km_IniFile = new Km_IniFile(Km_BalanceParm.IniFileName);
            string TransferFlag = "";
            string DataTime = "";
            long Lastinter = 0;
            string ReturnInfo = "";
            DataTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");

            if ("/BALANCETOOLDIR:XLS/".IndexOf(Km_BalanceParm.VsersionSet) > 0 && Km_BalanceParm.GD_Trans == "1")
            {
                Km_BalanceParm.LastGdDatetime = km_IniFile.ReadString("app_env", "LastGdDatetime", "");
                if (string.IsNullOrEmpty(Km_BalanceParm.LastGdDatetime))
                {
                    Km_BalanceParm.LastGdDatetime = DataTime;
                }
                string req = string.Format(Km_BalanceParm.WebUrl + "/web/api/xinlingshou/sync/printPriceTagService.svc/getWeighDataByMerchanIdAndBranchId?merchantId={0}&branchId={1}&runTime={2}&saidTime={3}&serverFlag={4}", Km_BalanceParm.merchanId, Km_BalanceParm.Branch, DataTime, Km_BalanceParm.LastGdDatetime, "2");


                ReturnInfo = RequestHelper.SendRequest(req, ref ReturnInfo);
                // An empty reply leaves TransferFlag empty, which below leads to an
                // editWeihtLastRunTime call and no transfer.
                if (ReturnInfo.Length > 0)
                {
                    TransferFlag = XMLDeserialize(ReturnInfo, "ArrayOfSendScaleEntity/SendScaleEntity/auto_flag");
                    Lastinter = XMLDeserialize(ReturnInfo, "ArrayOfSendScaleEntity/SendScaleEntity/run_time") == "" ? 0 : Convert.ToInt32(XMLDeserialize(ReturnInfo, "ArrayOfSendScaleEntity/SendScaleEntity/run_time"));
                    int LastInter1 = XMLDeserialize(ReturnInfo, "ArrayOfSendScaleEntity/SendScaleEntity/said_time") == "" ? 0 : Convert.ToInt32(XMLDeserialize(ReturnInfo, "ArrayOfSendScaleEntity/SendScaleEntity/said_time"));
                }
                if (string.IsNullOrEmpty(TransferFlag))
                {
                    req = string.Format(Km_BalanceParm.WebUrl + "/web/api/xinlingshou/sync/printPriceTagService.svc/editWeihtLastRunTime?merchantId={0}&branchId={1}&serverFlag={2}", Km_BalanceParm.merchanId, Km_BalanceParm.Branch, "2");
                    RequestHelper.SendRequest(req, ref ReturnInfo);

                    return 0;
                }
                else if (TransferFlag == "0")
                {
                    if (Lastinter >= 60)
                    {
                        req = string.Format(Km_BalanceParm.WebUrl + "/web/api/xinlingshou/sync/printPriceTagService.svc/editWeihtLastRunTime?merchantId={0}&branchId={1}&serverFlag={2}", Km_BalanceParm.merchanId,Km_BalanceParm.Branch,"2");
                        RequestHelper.SendRequest(req, ref ReturnInfo);
                    }
                }
                else
                {
                    req = string.Format(Km_BalanceParm.WebUrl + "/web/api/xinlingshou/sync/printPriceTagService.svc/editNoWeihtTransferFlag?merchantId={0}&branchId={1}&serverFlag={2}", Km_BalanceParm.merchanId, Km_BalanceParm.Branch, "2");
                    RequestHelper.SendRequest(req, ref ReturnInfo);
                    // LastGdDatetime moves to this tick's time only when a request was found and
                    // reset.
                    km_IniFile.WriteString("app_env", "LastGdDatetime", DataTime);
                    return 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// 解析XML
        /// </summary>
        public static string XMLDeserialize(string xml, string xpathChiefComplaint)
        {
            // Returns the inner text of the first node matching the XPath. When the XML cannot be
            // parsed or the node is missing, SelectSingleNode's null result is dereferenced and
            // throws; the catch logs the full XML and returns an empty string.
            try
            {
                var xmlDoc = new XmlDocument();
                // A null XmlResolver keeps LoadXml from resolving external entities or DTDs.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(xml);
                return xmlDoc.SelectSingleNode(xpathChiefComplaint).InnerText;
            }
            catch (Exception ex)
            {
                Km_Log.WriteLog("Xml原文:" + xml);
                Km_Log.WriteLog("读取节点[" + xpathChiefComplaint + "]异常:" + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// 获得信息
        /// </summary>
        /// <param name="xml"></param>
        /// <param name="xpathChiefComplaint"></param>
        /// <returns></returns>
        private static string GetXMLNode(string xml, string xpathChiefComplaint)
        {
            // Extracts the text between the first <name> and the first </name> by string search,
            // without parsing. For "<a>5</a>" and name "a", start is 0 + 3 = 3, end is 4, and the
            // result is "5". When both tags are missing, end_idx is -1, Substring throws, and the
            // catch returns an empty string.
            try
            {
                int start_idx = xml.IndexOf(string.Format("<{0}>", xpathChiefComplaint)) + string.Format("<{0}>", xpathChiefComplaint).Length;
                int end_idx = xml.IndexOf(string.Format("</{0}>", xpathChiefComplaint));
                return xml.Substring(start_idx, end_idx - start_idx);
            }
            catch (Exception ex)
            {
                Km_Log.WriteLog("Xml原文:" + xml);
                Km_Log.WriteLog("读取节点[" + xpathChiefComplaint + "]异常:" + ex.Message);
                return "";
            }
        }



        public void AddDictionayList()
        {
            // Maps dtItem column names to grid header texts for IniDataGridView. Every column that
            // reaches the header lookup needs an entry here; for the web versions, other1 to
            // other3 get their headers directly in IniDataGridView instead.
            sDictionary.Add("rownumber", "序号");
            sDictionary.Add("auto_flag", "是否传称");
            sDictionary.Add("partno", "部门号");
            sDictionary.Add("id", "商品称内码");
            sDictionary.Add("flag2", "生鲜标识");
            sDictionary.Add("weighing", "称重标识");
            sDictionary.Add("flow_id", "流水号");
            sDictionary.Add("other1", "备注");
            sDictionary.Add("other2", "产地");//备注2改为产地
            sDictionary.Add("other3", "厂商");//备注3改为厂商
            sDictionary.Add("other4", "备注4");
            sDictionary.Add("other5", "备注5");
            sDictionary.Add("other6", "备注6");
            sDictionary.Add("other7", "备注7");
            sDictionary.Add("other8", "备注8");
            sDictionary.Add("other9", "备注9");
            sDictionary.Add("other10", "备注10");

            sDictionary.Add("item_component", "商品成分");

            sDictionary.Add("unit", "称重单位");
            sDictionary.Add("tare", "皮重");
            sDictionary.Add("packtype", "包装类型");
            sDictionary.Add("packweight", "包装重量");
            sDictionary.Add("packerror", "包装误差");
            sDictionary.Add("account", "会计信息");
            sDictionary.Add("usedate", "保质期");
            sDictionary.Add("bartype", "条码类型");


            sDictionary.Add("item_subno", "国际条码");
            sDictionary.Add("item_no", "商品编码");
            sDictionary.Add("item_name", "商品名称");
            sDictionary.Add("product_area", "产地");
            sDictionary.Add("unit_no", "单位");
            sDictionary.Add("item_size", "规格");
            sDictionary.Add("vip_price", "会员价");
            sDictionary.Add("sale_price", "零售价");
            sDictionary.Add("spec_price", "零售特价");
            sDictionary.Add("item_clsno", "类别编码");
            sDictionary.Add("item_clsname", "类别名称");
            sDictionary.Add("sup_no", "供应商编码");
            sDictionary.Add("sup_name", "供应商名称");
            sDictionary.Add("item_other1", "备注1");
            sDictionary.Add("item_other2", "备注2");
            sDictionary.Add("item_other3", "备注3");
            sDictionary.Add("item_subname", "商品简称");
            sDictionary.Add("base_qty", "起批数");
            sDictionary.Add("base_price", "批发价格");
            sDictionary.Add("start_date", "开始日期");
            sDictionary.Add("end_date", "结束日期");
            sDictionary.Add("vip_price1", "会员价1");
            sDictionary.Add("vip_price2", "会员价2");
            sDictionary.Add("vipstart_date", "会员特价开始日期");
            sDictionary.Add("vipend_date", "会员特价结束日期");
            sDictionary.Add("start_time", "特价开始时间");
            sDictionary.Add("end_time", "特价结束时间");
            sDictionary.Add("vipspec_price", "会员特价");//会员特价
            sDictionary.Add("item_brand", "品牌编码");//品牌编码
            sDictionary.Add("item_brname", "品牌名称");//品牌名称
            sDictionary.Add("valid_days", "保质期");
            sDictionary.Add("size_no", "尺码编码");
            sDictionary.Add("size_name", "尺码名称");
            sDictionary.Add("color_no", "颜色编码");
            sDictionary.Add("color_name", "颜色名称");
            sDictionary.Add("item_barcode", "服装条码");
            sDictionary.Add("order_no", "餐台");
            sDictionary.Add("option_name", "做法");
            sDictionary.Add("sale_qty", "数量");
            sDictionary.Add("flow_no", "单号");
            sDictionary.Add("add_date1", "生产日期");
            sDictionary.Add("add_date2", "保质期至");
            sDictionary.Add("print_num", "打印数量");
            sDictionary.Add("print_date", "打印日期");

            //垄链秤的两个字段
            sDictionary.Add("label_id", "称签编码");
            sDictionary.Add("dept_no", "部门编码");
        }

        /// <summary>
        /// 保存DataGridView数据
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // Saves the grid to balance_plu.txt in FileDir, which ImportFile reads on the next
            // start. It then stores per-item PLU, hotkey and label values in their ini files and
            // notifies the parent through SaveDataFather, which must have a subscriber before the
            // user saves.
            this.WriteTxt(this.dgv_item, Km_BalanceParm.FileDir + "\\balance_plu.txt");
            Km_IniFile km_IniFile = new Km_IniFile();
            string itemNo = "";
            string itemSubno = "";
            string sPLU = "";
            //自定义PLU、条码标签编码
            if (Km_BalanceParm.item_zdypluno == "1" || Km_BalanceParm.HotKey == "YES" || dtItem.Columns.Contains("label_id"))
            {
                //如果文件不存在，则创建Plu存储文件
                if (Km_BalanceParm.item_zdypluno == "1" && !File.Exists(Km_BalanceParm.balance_pluno_filename))
                {
                    // Creates an empty PLU file when none exists yet, before any entries are
                    // written into it.
                    FileStream stream = new FileStream(Km_BalanceParm.balance_pluno_filename, FileMode.Create, FileAccess.Write);
                    stream.Close();
                }
                //如果文件不存在，则创建标签编码存储文件
                if (dtItem.Columns.Contains("label_id") && !File.Exists(Km_BalanceParm.item_label))
                {
                    // Creates the label file the same way when the table has a label_id column and
                    // the file is missing.
                    FileStream stream = new FileStream(Km_BalanceParm.item_label, FileMode.Create, FileAccess.Write);
                    stream.Close();
                }
                for (int i = 0; i < dtItem.Rows.Count; i++)
                {
                    DataRow dr = dtItem.Rows[i];
                    itemNo = dr["item_no"].ToString();
                    itemSubno = dr["item_subno"].ToString();
                    sPLU = dr["id"].ToString();
                    if (Km_BalanceParm.item_zdypluno == "1")
                    {
                        // The keys are "plu" plus item_no, the same keys that SetDefaultValue and
                        // GetBLDData read, so the id and flow_id entered here win on the next
                        // load.
                        km_IniFile.WriteStringByFile(Km_BalanceParm.balance_pluno_filename, "item_plu", "plu" + itemNo, sPLU);
                    }
                    if (Km_BalanceParm.HotKey == "YES")
                    {
                        km_IniFile.WriteStringByFile(Km_BalanceParm.balance_pluno_filename, "hotkey", "plu" + itemNo, dr["flow_id"].ToString());
                    }
                    //垄链秤的条码标签编號
                    if (dtItem.Columns.Contains("label_id"))
                    {
                        string labelID = dr["label_id"].ToString();
                        // Label ids are keyed by "plu" plus item_subno, matching the lookup in
                        // SetDefaultValue.
                        km_IniFile.WriteStringByFile(Km_BalanceParm.item_label, "item_label", "plu" + itemSubno, labelID);
                    }
                }
            }
            this.SaveDataFather();
            MessageBox.Show("保存成功！", "提示信息");
        }

        /// <summary>
        /// 写文件
        /// </summary>
        /// <param name="dgv"></param>
        /// <param name="txtName"></param>
        public void WriteTxt(DataGridView dgv, string txtName)
        {
            // Writes one line per grid row, with cell values trimmed and joined by tabs and the
            // rownumber column left out; null cells become empty fields. The whole text is trimmed
            // and written in Encoding.Default, the same encoding ImportFile reads with.
            StringBuilder sb = new StringBuilder();
            foreach (DataGridViewRow rows in dgv.Rows)
            {
                string rowStr = "";
                foreach (DataGridViewColumn cell in dgv.Columns)
                {
                    if (cell.Name != "rownumber")
                    {
                        string info = ((rows.Cells[cell.Name].Value == null) ? (""):(rows.Cells[cell.Name].Value.ToString()) );
                        if (string.IsNullOrEmpty(info))
                        {
                            info = "";
                        }
                        rowStr += info.Trim() + "\t";
                    }
                }
                // TrimEnd removes every trailing tab, so empty cells at the end of a row are
                // dropped. ImportFile accepts such shorter lines and leaves the missing columns
                // empty.
                rowStr = rowStr.TrimEnd('\t');
                sb.Append(rowStr);
                sb.Append("\n");
            }

            byte[] wBuffer = Encoding.Default.GetBytes(sb.ToString().Trim());
            // FileMode.Create replaces any existing file with this content.
            FileStream writeFile = new FileStream(txtName, FileMode.Create, FileAccess.Write);
            writeFile.Write(wBuffer, 0, wBuffer.Length);
            writeFile.Close();
        }


        /// <summary>
        /// 导入文件
        /// </summary>
        public void ImportFile()
        {
            // Restores rows saved by WriteTxt, or from balance.txt for ADV9, ADV10 and YD01 when
            // that file exists, into dtItem. It then moves the file to balancebak.txt, replacing
            // an older backup, so each file is loaded once. Reading stops at the first empty line,
            // and a read error closes the reader while keeping the rows read so far.
            string txtName = "";
            if (",ADV9,ADV10,YD01,".Contains("," + Km_BalanceParm.VsersionSet + ","))
            {
                //优先加载balance.txt文件
                txtName = Km_BalanceParm.FileDir + "\\balance.txt";
            }
            if (txtName == "" || !File.Exists(txtName))
            {
                txtName = Km_BalanceParm.FileDir + "\\balance_plu.txt";
            }
            if (File.Exists(txtName))
            {
                StreamReader sr = new StreamReader(txtName, Encoding.Default);
                try
                {
                    string lineStr = "";
                    while ((lineStr = sr.ReadLine()) != null)
                    {
                        if (string.IsNullOrEmpty(lineStr))
                        {
                            break;
                        }
                        // The row is added before the line's length is checked; a line with as
                        // many fields as dtItem has columns, or more, leaves that row empty.
                        DataRow dr = dtItem.Rows.Add();
                        string[] strArray = lineStr.Split('\t');
                        if (dtItem.Columns.Count > strArray.Length)
                        {
                            // Column 0 gets the new row count and the fields fill columns 1
                            // onwards, mirroring WriteTxt, which skips rownumber. With 30 columns,
                            // a line of 29 fields fills columns 1 to 29, and empty fields become
                            // DBNull.
                            dr[0] = dtItem.Rows.Count;
                            for (int i = 0; i < strArray.Length; i++)
                            {
                                dr[i + 1] = strArray[i] == "" ? (object)DBNull.Value : strArray[i];
                            }
                        }

                    }
                    sr.Close();
                }
                catch
                {
                    sr.Close();
                }
                string txtNameBack = Km_BalanceParm.FileDir + "\\balancebak.txt";
                FileInfo fi = new FileInfo(txtName);
                if (File.Exists(txtNameBack))
                {
                    File.Delete(txtNameBack);
                }
                // The file is renamed even when reading failed partway, so it is not read a second
                // time.
                fi.MoveTo(txtNameBack);//移动重命名为balancebak.txt
            }
        }

        /// <summary>
        /// Fetches items from the web service and writes them into dtItem. Mode "all" appends every
        /// item as a new row; mode "edit" writes the first item into row and appends the rest at
        /// the end. BALANCETOOLDIR:XLS full loads go page by page through GetPageData. The reply
        /// must contain "xml" and deserialize to ArrayOfSendScaleEntity; problems and caught
        /// exceptions are shown in message boxes.
        /// </summary>
        public void GetBLDData(string url, string mode, int row = 0)
        {
            string rMsg;
            string err = "";
            try
            {
                // For XWZX, a configured customer id is appended as one more path segment.
                if (Km_BalanceParm.VsersionSet == "XWZX" && !string.IsNullOrWhiteSpace(Km_BalanceParm.WebCustid))
                {
                    url = url + "/custId=" + Km_BalanceParm.WebCustid;
                }

                //判断是否需要走page分页模式， 如果是全量查询，则循环获取数据
                if (Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:XLS" && mode == "all" && string.IsNullOrWhiteSpace(Km_BalanceParm.SheetNo) && Km_BalanceParm.NewData != "1")
                {
                    // Pages start at 1, and GetPageData asks for 500 rows each. The loop stops at
                    // the first page that returns null or no rows, keeping the rows of earlier
                    // pages.
                    int page = 1;
                    DataTable temp_dt = null;
                    do
                    {
                        temp_dt = GetPageData(page.ToString(), url, mode, row);
                        page++;
                        if (temp_dt != null)
                        {
                            foreach (DataRow dr in temp_dt.Rows)
                            {
                                // ImportRow copies each page row, with its values and state, into
                                // dtItem; the page table is then discarded.
                                dtItem.ImportRow(dr);
                            }
                        }
                    } while (temp_dt != null && temp_dt.Rows.Count > 0);
                    // Defaults and weighing are applied only after all pages are in, because
                    // GetPageData does not apply them.
                    for (int i = 0; i < dtItem.Rows.Count; i++)
                    {
                        DataRow dr = dtItem.Rows[i];
                        this.SetDefaultValue(ref dr, i);
                        this.Weighting(i, null);
                    }
                    return;
                }
                else
                {
                    Km_Log.WriteLog("请求地址:" + url);
                    if (url.Contains("\""))
                    {
                        // HttpUtility.UrlEncode turns each double quote into %22, so the empty ""
                        // filters from ScanSxItem are sent encoded.
                        url = url.Replace("\"", System.Web.HttpUtility.UrlEncode("\""));
                        Km_Log.WriteLog("转义后地址:" + url);
                    }
                    berror = false;
                    // A synchronous GET; transport errors come back through err and are checked
                    // below, after the branch-text check.
                    rMsg = Km_HttpHelper.HttpByC("GET", url, "text/html;charset=UTF-8", 90000, "", ref err);
                    Km_Log.WriteLog("返回数据:" + rMsg);
                    if (Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:XLS" ||  Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:HMY")
                    {
                        // This service text signals a missing branch, so berror is set and the
                        // timer stops until a manual scan.
                        if (rMsg.Contains("根据机构编码查询机构不能为空"))
                        {
                            MessageBox.Show("机构编码不能为空！请先到【传称设置】页面配置【仓库/卖场编码】", "提示");
                            berror = true;
                            return;
                        }
                    }
                    if (err != "")
                    {
                        MessageBox.Show(err, "提示信息");
                        return;
                    }
                    if (rMsg.Length <= 0)
                    {
                        MessageBox.Show("查询数据返回为空！", "提示信息");
                        return;
                    }
                    // Any reply without "xml", compared in lower case, is treated as no data. In
                    // incremental mode a no-new-data message is shown, otherwise the reply text.
                    if (!rMsg.ToLower().Contains("xml"))
                    {
                        if (Km_BalanceParm.NewData == "1")
                        {
                            MessageBox.Show("查无最新数据！");
                        }
                        else
                        {
                            MessageBox.Show("查询数据失败：" + rMsg.ToString());
                        }
                        return;
                    }
                    if (rMsg != null && rMsg.Trim() != "")
                    {
                        // A null result from the deserializer is treated as an empty item list.
                        ArrayOfSendScaleEntity result = Km_SerializerHelper.Deserializer<ArrayOfSendScaleEntity>(rMsg);
                        if (result == null)
                        {
                            result = new ArrayOfSendScaleEntity();
                            result.Itemlist = new List<SendScaleEntity>();
                        }

                        // Editing a code that the service does not know clears the edited row's
                        // fields and reports it. Optional columns are cleared only when the
                        // version has them.
                        if (mode == "edit" && result.Itemlist.Count == 0)
                        {
                            DataRow dr = dtItem.Rows[row];

                            dr["auto_flag"] = "0";
                            dr["partno"] = "";
                            dr["id"] = "";
                            dr["id"] = "";
                            dr["item_no"] = "";
                            dr["item_name"] = "";
                            dr["item_subno"] = "";
                            dr["item_subname"] = "";
                            dr["sale_price"] = 0;
                            dr["spec_price"] = 0;
                            dr["usedate"] = 0;
                            dr["weighing"] = 0;
                            dr["bartype"] = "";
                            dr["unit"] = "";
                            dr["tare"] = 0;
                            dr["packtype"] = "";
                            dr["packweight"] = "";
                            dr["packerror"] = "";
                            dr["sup_no"] = "";
                            dr["sup_name"] = "";
                            dr["item_clsno"] = "";
                            dr["item_clsname"] = "";
                            dr["other1"] = "";
                            dr["other2"] = "";
                            dr["other3"] = "";
                            dr["flag2"] = "";
                            dr["valid_days"] = 0;
                            dr["unit_no"] = "";
                            dr["vip_price"] = 0;//会员价
                            if (dtItem.Columns.Contains("item_component"))
                            {
                                dr["item_component"] = "";
                            }
                            if (dtItem.Columns.Contains("product_area"))
                            {
                                dr["product_area"] = "";
                            }
                            if (dtItem.Columns.Contains("other4"))
                            {
                                dr["other4"] = "";
                            }
                            if (dtItem.Columns.Contains("vip_price1"))
                            {
                                dr["vip_price1"] = "";//会员价1
                            }
                            if (dtItem.Columns.Contains("vip_price2"))
                            {
                                dr["vip_price2"] = "";//会员价2
                            }

                            MessageBox.Show("商品不存在系统，请核对！", "提示信息");
                            return;
                        }
                        for (int i = 0; i < result.Itemlist.Count; i++)
                        {
                            DataRow dr;
                            if (mode == "edit")
                            {
                                if (i > 0)
                                {
                                    dr = dtItem.NewRow();
                                }
                                else
                                {
                                    dr = dtItem.Rows[row];
                                }
                            }
                            else
                            {
                                dr = dtItem.NewRow();
                            }

                            // auto_flag becomes "1" for null and for "0", so every fetched item is
                            // marked for transfer; other values are kept as sent.
                            if (result.Itemlist[i].auto_flag != "0" && result.Itemlist[i].auto_flag != null)
                            {
                                dr["auto_flag"] = result.Itemlist[i].auto_flag;
                            }
                            else
                            {
                                dr["auto_flag"] = "1";
                            }
                            dr["partno"] = result.Itemlist[i].partno;
                            // With SXM "1" the scale id is the item's barcode. Otherwise it is the
                            // position (row + 1 in edit mode, i + 1 when loading), which
                            // SetDefaultValue below sets again the same way.
                            if (Km_BalanceParm.SXM == "1")
                            {
                                dr["id"] = result.Itemlist[i].item_subno;
                            }
                            else//云链秤
                            {
                                if (mode == "edit")
                                {
                                    if (i > 0)
                                    {
                                        dr["id"] = (row + i + 1).ToString();
                                    }
                                    else
                                    {
                                        dr["id"] = (row + 1).ToString();
                                    }
                                }
                                else
                                {
                                    dr["id"] = (i + 1).ToString();
                                }
                            }
                            dr["item_no"] = result.Itemlist[i].item_no;
                            dr["item_name"] = result.Itemlist[i].item_name;
                            dr["item_subno"] = result.Itemlist[i].item_subno;
                            dr["item_subname"] = result.Itemlist[i].item_subname;
                            dr["sale_price"] = result.Itemlist[i].sale_price;
                            dr["spec_price"] = result.Itemlist[i].spec_price;
                            dr["usedate"] = result.Itemlist[i].valid_days;
                            dr["weighing"] = result.Itemlist[i].weighing;
                            dr["bartype"] = result.Itemlist[i].bartype;
                            dr["unit"] = result.Itemlist[i].unit;
                            // A null tare becomes "0" before conversion, and the change is made on
                            // the deserialized item itself.
                            if (result.Itemlist[i].tare == null)
                            {
                                result.Itemlist[i].tare = "0";
                            }
                            dr["tare"] = Km_ConverHelper.ToDecimal(result.Itemlist[i].tare);
                            dr["packtype"] = result.Itemlist[i].packtype;
                            dr["packweight"] = result.Itemlist[i].packweight;
                            dr["packerror"] = result.Itemlist[i].packerror;
                            dr["sup_no"] = result.Itemlist[i].sup_no;
                            dr["sup_name"] = result.Itemlist[i].sup_name;
                            dr["item_clsno"] = result.Itemlist[i].item_clsno;
                            dr["item_clsname"] = result.Itemlist[i].item_clsname;
                            dr["other1"] = result.Itemlist[i].other1;
                            dr["other2"] = result.Itemlist[i].other2;
                            dr["other3"] = result.Itemlist[i].other3;
                            dr["flag2"] = result.Itemlist[i].flag2;
                            dr["valid_days"] = result.Itemlist[i].valid_days;
                            dr["unit_no"] = result.Itemlist[i].unit_no;
                            dr["vip_price"] = result.Itemlist[i].vip_price;//会员价
                            if (dtItem.Columns.Contains("item_component"))
                            {
                                dr["item_component"] = result.Itemlist[i].item_component;
                            }
                            if (dtItem.Columns.Contains("product_area"))
                            {
                                dr["product_area"] = result.Itemlist[i].product_area;
                            }
                            if (dtItem.Columns.Contains("other4"))
                            {
                                dr["other4"] = result.Itemlist[i].other4;
                            }
                            if (dtItem.Columns.Contains("vip_price1"))
                            {
                                dr["vip_price1"] = result.Itemlist[i].vip_price1;//会员价1
                            }
                            if (dtItem.Columns.Contains("vip_price2"))
                            {
                                dr["vip_price2"] = result.Itemlist[i].vip_price2;//会员价2
                            }
                            // PLU and hotkey ini entries override id and flow_id, using the item
                            // number from the reply.
                            string ls_pluno = "";
                            Km_IniFile km_IniFile = new Km_IniFile();
                            if (Km_BalanceParm.item_zdypluno == "1")
                            {
                                ls_pluno = km_IniFile.ReadStringByFile(Km_BalanceParm.balance_pluno_filename, "item_plu", "plu" + result.Itemlist[i].item_no, "");
                                if (ls_pluno != "")
                                {
                                    dr["id"] = ls_pluno;
                                }
                            }
                            if (Km_BalanceParm.HotKey == "YES")
                            {
                                ls_pluno = km_IniFile.ReadStringByFile(Km_BalanceParm.balance_pluno_filename, "hotkey", "plu" + result.Itemlist[i].item_no, "");
                                if (ls_pluno != "")
                                {
                                    dr["flow_id"] = ls_pluno;
                                }
                            }


                            // Edit mode example: row 3 with three items fills row 3 (rownumber
                            // "4") and appends two rows numbered "5" and "6" at the end of dtItem.
                            // SetDefaultValue gets the matching zero-based position each time.
                            if (mode == "edit")
                            {
                                if (i > 0)
                                {
                                    dr["rownumber"] = (row + 1+i).ToString();
                                    this.SetDefaultValue(ref dr, row + i);
                                    dtItem.Rows.Add(dr);
                                }
                                else
                                {
                                    dr["rownumber"] = (row + 1).ToString();
                                    this.SetDefaultValue(ref dr, row);
                                }
                            }
                            else
                            {
                                // Load mode numbers the rows from 1 in reply order; ScanSxItem
                                // cleared dtItem before the call, so positions and table indices
                                // agree.
                                dr["rownumber"] = (i + 1).ToString();
                                this.SetDefaultValue(ref dr, i);
                                dtItem.Rows.Add(dr);
                            }
                        }
                    }
                    else//未找到商品
                    {
                        // A blank reply in edit mode also clears the edited row, but shows no
                        // message.
                        if (mode == "edit")
                        {
                            DataRow dr = dtItem.Rows[row];
                            dr["auto_flag"] = "0";
                            dr["partno"] = "";
                            dr["id"] = "";
                            dr["id"] = "";
                            dr["item_no"] = "";
                            dr["item_name"] = "";
                            dr["item_subno"] = "";
                            dr["item_subname"] = "";
                            dr["sale_price"] = 0;
                            dr["spec_price"] = 0;
                            dr["usedate"] = 0;
                            dr["weighing"] = 0;
                            dr["bartype"] = "";
                            dr["unit"] = "";
                            dr["tare"] = 0;
                            dr["packtype"] = "";
                            dr["packweight"] = "";
                            dr["packerror"] = "";
                            dr["sup_no"] = "";
                            dr["sup_name"] = "";
                            dr["item_clsno"] = "";
                            dr["item_clsname"] = "";
                            dr["other1"] = "";
                            dr["other2"] = "";
                            dr["other3"] = "";
                            dr["flag2"] = "";
                            dr["valid_days"] = 0;
                            dr["unit_no"] = "";
                            dr["vip_price"] = 0;//会员价
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("数据处理异常：" + ex.Message, "提示");
            }
        }

        /// <summary>
        /// Requests one page of the full list and returns it as a new table with dtItem's schema.
        /// It returns null when the first page fails, the missing-branch text appears, or an
        /// exception occurs. Rows are filled like in GetBLDData's load mode but without
        /// SetDefaultValue, which the caller applies. Transport errors and non-XML replies on later
        /// pages are not shown.
        /// </summary>
        public DataTable GetPageData(string page, string url, string mode, int row = 0)
        {
            string rMsg;
            string err = "";
            // Clone copies only the schema, so each page starts with an empty table.
            DataTable temp_dtItem = dtItem.Clone();
            try
            {
                // The page number and a page size of 500 are appended as query parameters to the
                // caller's URL.
                url = url + "&page=" + page + "&rows=500";
                Km_Log.WriteLog("第" + page + "页请求地址:" + url);
                if (url.Contains("\""))
                {
                    url = url.Replace("\"", System.Web.HttpUtility.UrlEncode("\""));
                    Km_Log.WriteLog("第" + page + "页转义后地址:" + url);
                }
                berror = false;
                rMsg = Km_HttpHelper.HttpByC("GET", url, "text/html;charset=UTF-8", 90000, "", ref err);
                Km_Log.WriteLog("第" + page + "页返回数据:" + rMsg);
                if (Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:XLS" || Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:HMY")
                {
                    if (rMsg.Contains("根据机构编码查询机构不能为空"))
                    {
                        MessageBox.Show("机构编码不能为空！请先到【传称设置】页面配置【仓库/卖场编码】", "提示");
                        berror = true;
                        return null;
                    }
                }
                if (err != "" && page == "1")
                {
                    MessageBox.Show(err, "提示信息");
                    return null;
                }
                if (!rMsg.ToLower().Contains("xml") && page == "1")
                {
                    if (Km_BalanceParm.NewData == "1")
                    {
                        MessageBox.Show("查无最新数据！");
                    }
                    else
                    {
                        MessageBox.Show("查询数据失败：" + rMsg.ToString());
                    }
                    return null;
                }
                if (rMsg != null && rMsg.Trim() != "")
                {
                    ArrayOfSendScaleEntity result = Km_SerializerHelper.Deserializer<ArrayOfSendScaleEntity>(rMsg);
                    if (result == null)
                    {
                        result = new ArrayOfSendScaleEntity();
                        result.Itemlist = new List<SendScaleEntity>();
                    }

                    if (mode == "edit" && result.Itemlist.Count == 0)
                    {
                        DataRow dr = temp_dtItem.Rows[row];

                        dr["auto_flag"] = "0";
                        dr["partno"] = "";
                        dr["id"] = "";
                        dr["id"] = "";
                        dr["item_no"] = "";
                        dr["item_name"] = "";
                        dr["item_subno"] = "";
                        dr["item_subname"] = "";
                        dr["sale_price"] = 0;
                        dr["spec_price"] = 0;
                        dr["usedate"] = 0;
                        dr["weighing"] = 0;
                        dr["bartype"] = "";
                        dr["unit"] = "";
                        dr["tare"] = 0;
                        dr["packtype"] = "";
                        dr["packweight"] = "";
                        dr["packerror"] = "";
                        dr["sup_no"] = "";
                        dr["sup_name"] = "";
                        dr["item_clsno"] = "";
                        dr["item_clsname"] = "";
                        dr["other1"] = "";
                        dr["other2"] = "";
                        dr["other3"] = "";
                        dr["flag2"] = "";
                        dr["valid_days"] = 0;
                        dr["unit_no"] = "";
                        dr["vip_price"] = 0;//会员价
                        if (temp_dtItem.Columns.Contains("item_component"))
                        {
                            dr["item_component"] = "";
                        }
                        if (temp_dtItem.Columns.Contains("product_area"))
                        {
                            dr["product_area"] = "";
                        }
                        if (temp_dtItem.Columns.Contains("other4"))
                        {
                            dr["other4"] = "";
                        }
                        if (temp_dtItem.Columns.Contains("vip_price1"))
                        {
                            dr["vip_price1"] = "";//会员价1
                        }
                        if (temp_dtItem.Columns.Contains("vip_price2"))
                        {
                            dr["vip_price2"] = "";//会员价2
                        }

                        MessageBox.Show("商品不存在系统，请核对！", "提示信息");
                        return null;
                    }
                    for (int i = 0; i < result.Itemlist.Count; i++)
                    {
                        DataRow dr;
                        if (mode == "edit")
                        {
                            if (i > 0)
                            {
                                dr = temp_dtItem.NewRow();
                            }
                            else
                            {
                                dr = temp_dtItem.Rows[row];
                            }
                        }
                        else
                        {
                            dr = temp_dtItem.NewRow();
                        }

                        if (result.Itemlist[i].auto_flag != "0" && result.Itemlist[i].auto_flag != null)
                        {
                            dr["auto_flag"] = result.Itemlist[i].auto_flag;
                        }
                        else
                        {
                            dr["auto_flag"] = "1";
                        }
                        dr["partno"] = result.Itemlist[i].partno;
                        if (Km_BalanceParm.SXM == "1")
                        {
                            dr["id"] = result.Itemlist[i].item_subno;
                        }
                        else//云链秤
                        {
                            if (mode == "edit")
                            {
                                if (i > 0)
                                {
                                    dr["id"] = (row + i + 1).ToString();
                                }
                                else
                                {
                                    dr["id"] = (row + 1).ToString();
                                }
                            }
                            else
                            {
                                dr["id"] = (i + 1).ToString();
                            }
                        }
                        dr["item_no"] = result.Itemlist[i].item_no;
                        dr["item_name"] = result.Itemlist[i].item_name;
                        dr["item_subno"] = result.Itemlist[i].item_subno;
                        dr["item_subname"] = result.Itemlist[i].item_subname;
                        dr["sale_price"] = result.Itemlist[i].sale_price;
                        dr["spec_price"] = result.Itemlist[i].spec_price;
                        dr["usedate"] = result.Itemlist[i].valid_days;
                        dr["weighing"] = result.Itemlist[i].weighing;
                        dr["bartype"] = result.Itemlist[i].bartype;
                        dr["unit"] = result.Itemlist[i].unit;
                        if (result.Itemlist[i].tare == null)
                        {
                            result.Itemlist[i].tare = "0";
                        }
                        dr["tare"] = Km_ConverHelper.ToDecimal(result.Itemlist[i].tare);
                        dr["packtype"] = result.Itemlist[i].packtype;
                        dr["packweight"] = result.Itemlist[i].packweight;
                        dr["packerror"] = result.Itemlist[i].packerror;
                        dr["sup_no"] = result.Itemlist[i].sup_no;
                        dr["sup_name"] = result.Itemlist[i].sup_name;
                        dr["item_clsno"] = result.Itemlist[i].item_clsno;
                        dr["item_clsname"] = result.Itemlist[i].item_clsname;
                        dr["other1"] = result.Itemlist[i].other1;
                        dr["other2"] = result.Itemlist[i].other2;
                        dr["other3"] = result.Itemlist[i].other3;
                        dr["flag2"] = result.Itemlist[i].flag2;
                        dr["valid_days"] = result.Itemlist[i].valid_days;
                        dr["unit_no"] = result.Itemlist[i].unit_no;
                        dr["vip_price"] = result.Itemlist[i].vip_price;//会员价
                        if (temp_dtItem.Columns.Contains("item_component"))
                        {
                            dr["item_component"] = result.Itemlist[i].item_component;
                        }
                        if (temp_dtItem.Columns.Contains("product_area"))
                        {
                            dr["product_area"] = result.Itemlist[i].product_area;
                        }
                        if (temp_dtItem.Columns.Contains("other4"))
                        {
                            dr["other4"] = result.Itemlist[i].other4;
                        }
                        if (temp_dtItem.Columns.Contains("vip_price1"))
                        {
                            dr["vip_price1"] = result.Itemlist[i].vip_price1;//会员价1
                        }
                        if (temp_dtItem.Columns.Contains("vip_price2"))
                        {
                            dr["vip_price2"] = result.Itemlist[i].vip_price2;//会员价2
                        }
                        string ls_pluno = "";
                        Km_IniFile km_IniFile = new Km_IniFile();
                        if (Km_BalanceParm.item_zdypluno == "1")
                        {
                            ls_pluno = km_IniFile.ReadStringByFile(Km_BalanceParm.balance_pluno_filename, "item_plu", "plu" + result.Itemlist[i].item_no, "");
                            if (ls_pluno != "")
                            {
                                dr["id"] = ls_pluno;
                            }
                        }
                        if (Km_BalanceParm.HotKey == "YES")
                        {
                            ls_pluno = km_IniFile.ReadStringByFile(Km_BalanceParm.balance_pluno_filename, "hotkey", "plu" + result.Itemlist[i].item_no, "");
                            if (ls_pluno != "")
                            {
                                dr["flow_id"] = ls_pluno;
                            }
                        }


                        // Every item of the page is added here. For SXM other than "1", id
                        // restarts at 1 on each page, and GetBLDData's SetDefaultValue pass
                        // renumbers all rows afterwards.
                        temp_dtItem.Rows.Add(dr);
                    }
                }
                else//未找到商品
                {
                    if (mode == "edit")
                    {
                        DataRow dr = temp_dtItem.Rows[row];
                        dr["auto_flag"] = "0";
                        dr["partno"] = "";
                        dr["id"] = "";
                        dr["id"] = "";
                        dr["item_no"] = "";
                        dr["item_name"] = "";
                        dr["item_subno"] = "";
                        dr["item_subname"] = "";
                        dr["sale_price"] = 0;
                        dr["spec_price"] = 0;
                        dr["usedate"] = 0;
                        dr["weighing"] = 0;
                        dr["bartype"] = "";
                        dr["unit"] = "";
                        dr["tare"] = 0;
                        dr["packtype"] = "";
                        dr["packweight"] = "";
                        dr["packerror"] = "";
                        dr["sup_no"] = "";
                        dr["sup_name"] = "";
                        dr["item_clsno"] = "";
                        dr["item_clsname"] = "";
                        dr["other1"] = "";
                        dr["other2"] = "";
                        dr["other3"] = "";
                        dr["flag2"] = "";
                        dr["valid_days"] = 0;
                        dr["unit_no"] = "";
                        dr["vip_price"] = 0;//会员价
                    }
                }
                //该页数据
                return temp_dtItem;
            }
            catch (Exception ex)
            {
                MessageBox.Show("数据处理异常：" + ex.Message, "提示");
                return null;
            }
        }

        /// <summary>
        /// 初始化表
        /// </summary>
        public void SetBLDInit()
        {
            // Builds the dtItem schema for the web versions: common columns in a fixed order, with
            // decimal prices and tare, an int flow_id and a double valid_days. YY adds
            // item_component, product_area and other4; BALANCETOOLDIR:XLS adds vip_price1 and
            // vip_price2; both BALANCETOOLDIR versions add item_component and label_id.
            // IniDataGridView then puts rownumber in front.
            dtItem.Columns.Add("auto_flag");
            // flow_id is typed int, so any value stored in it, including a hotkey read from the
            // ini file, must convert to an integer.
            dtItem.Columns.Add("flow_id", typeof(int));
            dtItem.Columns.Add("partno");
            dtItem.Columns.Add("id");
            dtItem.Columns.Add("item_no");
            dtItem.Columns.Add("item_name");
            dtItem.Columns.Add("item_subno");
            dtItem.Columns.Add("item_subname");
            dtItem.Columns.Add("sale_price", typeof(decimal));
            dtItem.Columns.Add("spec_price", typeof(decimal));
            dtItem.Columns.Add("usedate");
            dtItem.Columns.Add("weighing");
            dtItem.Columns.Add("bartype");
            dtItem.Columns.Add("unit");
            dtItem.Columns.Add("tare", typeof(decimal));
            dtItem.Columns.Add("packtype");
            dtItem.Columns.Add("packweight");
            dtItem.Columns.Add("packerror");
            dtItem.Columns.Add("sup_no");
            dtItem.Columns.Add("sup_name");
            dtItem.Columns.Add("item_clsno");
            dtItem.Columns.Add("item_clsname");
            dtItem.Columns.Add("other1");
            dtItem.Columns.Add("other2");
            dtItem.Columns.Add("other3");
            dtItem.Columns.Add("flag2");
            dtItem.Columns.Add("valid_days", typeof(Double));
            dtItem.Columns.Add("unit_no");
            dtItem.Columns.Add("vip_price", typeof(decimal));
            if (Km_BalanceParm.VsersionSet == "YY")
            {
                dtItem.Columns.Add("item_component");
                dtItem.Columns.Add("product_area");
                dtItem.Columns.Add("other4");
            }
            if (Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:XLS")
            {
                dtItem.Columns.Add("vip_price1", typeof(decimal));
                dtItem.Columns.Add("vip_price2", typeof(decimal));
            }
            //需要成分和标签编码
            if (Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:XLS" || Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:HMY")
            {
                dtItem.Columns.Add("item_component");
                dtItem.Columns.Add("label_id");
            }
        }

        //传称页面保存参数
        public void btnSave_Click_page2(DataTable dt, string ls_jing)
        {
            // Called with a table from the settings page. An empty table clears dtItem and reloads
            // it from the saved file; otherwise dtItem becomes that table after its kilogram rows
            // get defaults. The grid is not rebound in this method.
            if (dt.Rows.Count == 0)
            {
                this.dtItem.Clear();
                this.ImportFile();
                return;
            }
            // dtItem becomes the passed table object itself, not a copy, so later changes are
            // shared with the caller.
            this.dtItem = this.SetDefaultValueForKgRows(dt, ls_jing);
        }

        private DataTable SetDefaultValueForKgRows(DataTable dtItem, string ls_jing)
        {
            // Runs SetDefaultValue only when ls_jing is "1" and only for rows whose unit_no is
            // exactly KG, 千克 or 公斤; all other rows stay untouched. The halving inside
            // SetDefaultValue is still decided by Km_BalanceParm.Jing, not by ls_jing.
            int i = 0;
            for (i = 0; i < dtItem.Rows.Count; i++)
            {
                DataRow dr = dtItem.Rows[i];
                if (ls_jing == "1")
                {
                    if (dr["unit_no"].ToString() == "KG" || dr["unit_no"].ToString() == "千克" || dr["unit_no"].ToString() == "公斤")
                    {
                        this.SetDefaultValue(ref dr, i);
                    }
                }
            }
            return dtItem;
        }

        /// <summary>
        /// 品类控制
        /// </summary>
        /// <param name="clsno"></param>
        public void Filter_clsno(string clsno)
        {
            // Keeps only the rows whose item_clsno matches clsno and removes the rest from dtItem.
            // A trailing comma means a prefix match on the first entry only: "01," gives
            // item_clsno like '01%'. With AutoCls "1", "01,02" gives item_clsno in ('01','02');
            // otherwise it gives a like '01%' or like '02%' filter.
            if (clsno == null || clsno == "")
            {
                return;
            }
            string filter = "";
            string[] arrItemClsno = clsno.Split(new char[]
            {
                ','
            });
            //全品类
            if (clsno.Substring(clsno.Length - 1, 1) == ",")
            {
                filter = "item_clsno like '" + arrItemClsno[0] + "%'";
            }
            else if (Km_BalanceParm.AutoCls == "1")
            {
                string clsnomix = "";
                int j = 0;
                foreach (string a in arrItemClsno)
                {
                    j++;
                    clsnomix = clsnomix + "'" + a + "',";
                }
                filter = clsnomix.Substring(0, clsnomix.Length - 1);
                filter = "item_clsno in (" + filter + ")";
            }
            else
            {
                filter = "";
                int j = 0;
                foreach (string a in arrItemClsno)
                {
                    filter = filter + " item_clsno like '" + a + "%' or";
                    j++;
                }
                // Removing the last two characters drops the final "or".
                filter = filter.Substring(0, filter.Length - 2);
            }
            // Except yields the rows that the filter does not match. Both Select calls return
            // arrays before any removal, so removing rows does not disturb the loop.
            foreach (DataRow dr in this.dtItem.Select().Except(this.dtItem.Select(filter)))
            {
                this.dtItem.Rows.Remove(dr);
            }
        }

        /// <summary>
        /// 供应商控制
        /// </summary>
        public void Filter_supno(string supno)
        {
            // Keeps only rows whose sup_no is in the comma list; WX returns before any filtering.
            // A trailing comma is added when missing, and the empty last entry is skipped, so
            // "A,B" becomes sup_no in ('A','B').
            if (Km_BalanceParm.VsersionSet == "WX")
            {
                return;
            }
            if (supno == null || supno == "")
            {
                return;
            }
            if (supno.Substring(supno.Length - 1) != ",")
            {
                supno += ",";
            }
            string filter = "";
            string[] arrItemClsno = supno.Split(new char[]
            {
                ','
            });
            for (int i = 0; i < arrItemClsno.Length - 1; i++)
            {
                filter = filter + "'" + arrItemClsno[i] + "',";
            }
            foreach (DataRow dr in this.dtItem.Select().Except(this.dtItem.Select("sup_no in (" + filter.Substring(0, filter.Length - 1) + ")")))
            {
                this.dtItem.Rows.Remove(dr);
            }
        }


        /// <summary>
        /// 称重标识处理
        /// </summary>
        /// <param name="row"></param>
        public void Weighting(long row,string balancetype = null)
        {
            // Sets weighing and the scale unit code of the given row for balancetype, defaulting
            // to the first configured type. weighing follows the same precedence as in
            // SetDefaultValue, and the bs_defaultweight entry of balance.ini also forces the
            // default. Units outside the weight list get "9" for every type; weight units get "7"
            // or "4" only for the listed types.
            if (balancetype == null && Km_BalanceParm.ListBalanceType.Count > 0)
            {
                balancetype = Km_BalanceParm.ListBalanceType[0].strKey;
            }
            Km_IniFile km_IniFile = new Km_IniFile(Km_BalanceParm.FileDir + "\\balance.ini");
            // Convert.ToInt16 limits the index to 32767; a larger row number throws
            // OverflowException.
            DataRow dr = dtItem.Rows[Convert.ToInt16(row)];
            //Weighting=计重秤(长条)执行方案:0=自动,1=计重,2=计件,
            //0=自动
            //允许非称重类型的商品使用这个标识，
            //1=计重
            //无论什么类型都是计重
            //2=计件
            //无论什么类型都是计件
            string flag2 = dr["flag2"].ToString();
            string weighing = dr["weighing"].ToString();
            // unit_no is lower-cased so "KG" and "kg" both match the list below.
            string unit_no = dr["unit_no"].ToString().ToLower().Trim();        //单位编码
            string unit = dr["unit"].ToString().Trim();
            string ls_defaultWeight = Km_BalanceParm.DefalutSetValue[14].strDisplay.ToString();

            string ls_weghtOne = km_IniFile.ReadString("app_env", "bs_defaultweight", "0");

            if (Km_BalanceParm.Weight == "1" || ls_weghtOne == "1")
            {
                dr["weighing"] = ls_defaultWeight;
            }
            else if (flag2 == "Z")
            {
                dr["weighing"] = "1";
            }
            else if (flag2 == "J")
            {
                dr["weighing"] = "0";
            }
            // The commas make the match whole-word: "g" matches ",g," but not the "g" inside
            // ",kg,". An empty unit_no searches for ",," which is not in the list, so it gets "9".
            if (",公斤,斤,千克,500g,克,kg,g,市斤,".IndexOf("," + unit_no + ",", 0) >= 0)
            {
                //顶尖的LS系列
                if (balancetype == "0203:顶尖LS-6X" || balancetype == "0202:顶尖PS-15E" || balancetype == "0205:顶尖LS系列" || balancetype == "0206:顶尖TSX5触控秤" || balancetype == "1301:容大条码秤(RLS1000)" || balancetype == "0104:托利多bPlus" || balancetype == "0105:托利多bPlus(新)" || balancetype == "2003:佰伦斯AI智能秤")
                {
                    // For these types, 500g, 克, g, 斤 and 市斤 get "7", and 公斤, 千克 and kg get "4".
                    if (unit_no == "500g" || unit_no == "克" || unit_no == "g" || unit_no == "斤" || unit_no == "市斤")
                    {
                        dr["unit"] = "7";
                    }
                    else
                    {
                        dr["unit"] = "4";
                    }
                    
                }
            }
            else
            {
                dr["unit"] = "9";
            }
        }


        public void Set_Botton_Status(string flag)
        {
            // A flag of "start" disables the ten action buttons; any other value enables them.
            if (flag == "start")
            {
                this.btnScan.Enabled = false;
                this.btnClear.Enabled = false;
                this.btnAdd.Enabled = false;
                this.btnInsert.Enabled = false;
                this.btnDelete.Enabled = false;
                this.btnSave.Enabled = false;
                this.btnPrint.Enabled = false;
                this.btnExport.Enabled = false;
                this.btnLook.Enabled = false;
                this.btnTranfer.Enabled = false;
            }
            else
            {
                this.btnScan.Enabled = true;
                this.btnClear.Enabled = true;
                this.btnAdd.Enabled = true;
                this.btnInsert.Enabled = true;
                this.btnDelete.Enabled = true;
                this.btnSave.Enabled = true;
                this.btnPrint.Enabled = true;
                this.btnExport.Enabled = true;
                this.btnLook.Enabled = true;
                this.btnTranfer.Enabled = true;
            }
        }
        /// <summary>
        /// Percent-encodes one character at a time with HttpUtility.UrlEncode and upper-cases only
        /// the characters that changed. In UTF-8, "a中" becomes "a%E4%B8%AD", and a space becomes
        /// "+".
        /// </summary>
        private string UrlEncode(string temp, Encoding encoding)
        {
            StringBuilder sb = new StringBuilder();
            for (var i = 0; i < temp.Length; i++)
            {
                string t = temp[i].ToString();
                string k = System.Web.HttpUtility.UrlEncode(t, encoding);

                // Comparing with the input shows whether encoding changed the character, so
                // letters that stay as they are keep their case.
                if ((t == k))
                {
                    sb.Append(t);
                }
                else
                {
                    sb.Append(k.ToUpper());
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// 校验不是数字非国际码、08校正(非数字国际码)等格式需要提示
        /// </summary>
        /// <returns></returns>
        public string CheckItemSubno()
        {
            // Builds a warning for rows marked for transfer whose barcode is empty, longer than
            // five characters, or not an int. "12345" passes, "123456" is too long, and "12a4" is
            // not numeric. An empty result means nothing was found, and any exception becomes the
            // result text.
            string result = "";
            //存在这样的数据提示：说明国际码格式不正确非数字
            try
            {
                int outsubno;
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < dgv_item.Rows.Count; i++)
                {
                    // Rows with auto_flag empty or "0" are not checked.
                    if (!string.IsNullOrEmpty(dgv_item.Rows[i].Cells["auto_flag"].Value.ToString()) && !dgv_item.Rows[i].Cells["auto_flag"].Value.ToString().Trim().Equals("0"))
                    {
                        int flow_id = Convert.ToInt32(dgv_item.Rows[i].Cells["flow_id"].Value);
                        string item_subno = dgv_item.Rows[i].Cells["item_subno"].Value.ToString().Trim();
                        if (string.IsNullOrEmpty(item_subno))
                        {
                            sb.Append("流水号为【" + flow_id.ToString() + "】的商品条码为空:" + item_subno);
                            sb.Append("\r\n");
                        }
                        else if (item_subno.Length > 5)
                        {
                            sb.Append("流水号为【" + flow_id.ToString() + "】的商品条码长度超长:" + item_subno);
                            sb.Append("\r\n");
                        }
                        else if (!int.TryParse(item_subno, out outsubno))
                        {
                            sb.Append("流水号为【" + flow_id.ToString() + "】的商品存在除数字以外字符:" + item_subno);
                            sb.Append("\r\n");
                        }
                        // The length test runs after each row, so the text can pass 1000
                        // characters by one entry before the cutoff note is added.
                        if (sb.ToString().Trim().Length > 1000)
                        {
                            sb.Append("以上只显示部分商品！");
                            sb.Append("\r\n");
                            break;
                        }

                    }
                }
                // The closing hint is appended only when at least one row was reported.
                if (sb.ToString().Trim().Length > 0)
                {

                    sb.Append("说明：以上商品存在特殊格式条码，如若传称失败，请尝试修正异常格式条码再传！");
                    sb.Append("\r\n");
                }
                result = sb.ToString();
            }
            catch (Exception ex)
            {
                result = "条码检测异常:" + ex.Message;
            }
            return result;
        }

        /// <summary>
        /// 传称完成后调用
        /// </summary>
        public void UpdatePoint()
        {
            // Stores the incremental point after a transfer when NewData is "1" and the grid has
            // rows. The slash delimiters give whole-name matching for the web versions, which save
            // into wx_point_num; the others save other10 of the first row into point_num.
            // ScanSxItem sends these values with the next incremental request.
            if ("/BALANCETOOLDIR:XLS/WX/YY/BALANCETOOLDIR:HMY/BLD/".Contains("/"+ Km_BalanceParm.VsersionSet + "/"))
            {
                if (Km_BalanceParm.NewData == "1" && dgv_item.RowCount > 0)
                {
                    string other3 = dgv_item.Rows[0].Cells["other3"].Value.ToString().Trim();
                    if (Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:XLS")
                    {
                        // For BALANCETOOLDIR:XLS the point is local time in yyyy-MM-dd HH:mm:ss,
                        // and ScanSxItem replaces its space with %20 when reading it back.
                        other3 = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    }
                    Km_IniFile km_IniFile = new Km_IniFile();
                    km_IniFile.WriteStringByFile(Km_BalanceParm.IniFileName, "app_env", "wx_point_num", other3);
                }
            }
            else
            {
                // The other10 column must exist; versions without it store no point.
                if (Km_BalanceParm.NewData == "1" && dgv_item.RowCount > 0 && dgv_item.Columns.Contains("other10"))
                {
                    string other10 = dgv_item.Rows[0].Cells["other10"].Value.ToString().Trim();
                    //本地点位文件是一个字符串
                    Km_IniFile km_IniFile = new Km_IniFile();
                    km_IniFile.WriteStringByFile(Km_BalanceParm.IniFileName, "app_env", "point_num", other10);
                }
            }
        }

    }
}
