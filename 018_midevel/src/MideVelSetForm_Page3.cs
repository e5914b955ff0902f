/*
 * Edits, per document type, the voucher word and the subject lines used to build accounting
 * vouchers. OpenInit loads the combo sources and the document-type tree, and selecting a tree node
 * loads that type's header table (dtSheetMaster) and detail table (dtSheetDetail) into the combo
 * and the grid. Add and Delete change dtSheetDetail in memory only. Save compares the header row
 * with the form controls and walks the detail rows by RowState, building both one SQL batch string
 * and six request models that InitModel creates before and clears after each save. It passes both
 * to MideVelDao.Updata, then reloads everything.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using midevel.MideVelModel;
using midevel.LoadingControl;
using veltaren;

namespace midevel
{
    public partial class MideVelSetForm_Page3 : Form
    {
        #region  
        /// <summary>
        /// InitCombox and InitTreeView use this delegate to call themselves again on the UI thread
        /// through Invoke.
        /// </summary>
        public delegate void ControlDelegate();//委托
        /// <summary>
        /// Matches FillData's signature so FillData can marshal itself to the UI thread together
        /// with its three arguments.
        /// </summary>
        public delegate void FillDataDelegate(DataGridView dgv, DataTable dt, Boolean blIniCol);
        
        /// <summary>
        /// Raised by the Close button. The owner must subscribe before the button is clicked,
        /// because btnClose_Click invokes the event directly.
        /// </summary>
        public event ChildClose CloseFather;

        public delegate void ChildClose();

        /// <summary>
        /// Ini file that cbx_flag_CheckedChanged writes WordFlag into. The path is built from the
        /// process's current directory when the type is first used, so it follows the working
        /// directory and not the executable's folder.
        /// </summary>
        public static string IniFileStr = Environment.CurrentDirectory + @"\MideVel.ini";

        #endregion

        #region 数据环境
        //放错误信息的参数string
        string err = "";
        /// <summary>
        /// Header row(s) for the selected document type, replaced on each tree selection.
        /// btnSave_Click compares its Voucher_Word and other1 with the combo and the checkbox.
        /// </summary>
        DataTable dtSheetMaster = new DataTable();
        /// <summary>
        /// Subject lines for the selected document type, bound to dgv_sheet. Each row's state
        /// (Added, Modified, Deleted) decides which statement btnSave_Click builds for it.
        /// </summary>
        DataTable dtSheetDetail = new DataTable();
        DataTable dtSheetShow = new DataTable();
        public static List<DataDisplayValue> lstVoucherWord = null;
        /// <summary>
        /// These static lists are rebuilt by every InitCombox call and serve as data sources for
        /// the grid's Column5, Column6 and Column7.
        /// </summary>
        public static List<DataDisplayValue> lstDirection = null;
        public static List<DataDisplayValue> lstMoneyType = null;
        public static List<DataDisplayValue> lstTaxType = null;
        /// <summary>
        /// Subject table from config code "05", bound to Column4. A grid subject_id shows text only
        /// if it equals some Subject_ID in this table.
        /// </summary>
        public DataTable dtSubjectID = null;

        /// <summary>
        /// Set to true only after OpenInit's loading work has run.
        /// </summary>
        public Boolean IsOpened = false;

        /// <summary>
        /// Request models sent to MideVelDao.Updata along with the SQL text. It exists only between
        /// InitModel("1") and InitModel("0").
        /// </summary>
        private List<RequestDataModel<object>> DataList;

        /// <summary>
        /// Header-config requests, one per operation. During a save each collects SheetBaseConfig
        /// entries in its param_list.
        /// </summary>
        private RequestDataModel<object> sheetbase_update;
        private RequestDataModel<object> sheetbase_delete;
        private RequestDataModel<object> sheetbase_add;

        /// <summary>
        /// Subject-config requests, one per operation, each collecting SheetSubjectConfig entries
        /// during a save.
        /// </summary>
        private RequestDataModel<object> sheetsub_update;
        private RequestDataModel<object> sheetsub_add;
        private RequestDataModel<object> sheetsub_delete;
        #endregion

        #region 事件初始化和销毁
        /// <summary>
        /// Only builds the controls; data loading waits until OpenInit is called.
        /// </summary>
        public MideVelSetForm_Page3()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The owner calls this to load data. The work runs inside LoadingHelper.ShowLoading with a
        /// wait message. InitCombox and InitTreeView each check InvokeRequired, so the callback may
        /// run on a worker thread.
        /// </summary>
        public void OpenInit()
        {
            string strState = "正在数据加载中,请稍后.....";
            LoadingHelper.ShowLoading(strState, this,
                (obj) =>
                {
                    this.InitCombox();
                    this.InitTreeView();
                    this.IsOpened = true;
                }, null);
        }

        /// <summary>
        /// Does nothing; all loading goes through OpenInit.
        /// </summary>
        private void MideVelSetForm_Page3_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Fills the voucher-word combo and the data sources of the four combo columns. It must run
        /// before the grid is filled, because Column4 to Column7 display their cells through these
        /// sources.
        /// </summary>
        public void InitCombox()
        {
            // On a non-UI thread the method re-invokes itself synchronously on the UI thread and
            // returns, so the rest of the body always runs on the UI thread.
            if (this.InvokeRequired)
            {
                ControlDelegate mcd = new ControlDelegate(InitCombox);
                this.Invoke(mcd);
                return;
            }


            // The custom voucher-word option is hidden and the combo is set to DropDownList, so
            // only listed voucher words can be picked.
            this.cbx_flag.Visible = false;
            //凭证字
            this.cBox_voucher_word.DropDownStyle = ComboBoxStyle.DropDownList;


            // Receives the error text of the voucher-word query below.
            string msg = "";

            // Config code "37" with the "%" filter returns the voucher-word rows. If the query
            // returns null or no rows, the combo keeps whatever items it had before.
            DataTable dtDirection = MideVelDao.GetSheetBaseConfig("%", "37", ref msg);
            if (dtDirection != null && dtDirection.Rows.Count > 0)
            {
                // DisplayMember and ValueMember are both voucher_word, so setting SelectedValue in
                // tv_sheet_AfterSelect matches by the stored text itself.
                this.cBox_voucher_word.DataSource = dtDirection;
                this.cBox_voucher_word.DisplayMember = "voucher_word";
                this.cBox_voucher_word.ValueMember = "voucher_word";
            }

            //借贷方向
            lstDirection = new List<DataDisplayValue>();
            // Each direction key equals its display text, so the value stored in the row is the
            // same text the user sees.
            lstDirection.Add(new DataDisplayValue("借", "借"));
            lstDirection.Add(new DataDisplayValue("贷", "贷"));
            // The combo column reads the strKey and strDisplay properties of each
            // DataDisplayValue.
            Column5.DataSource = lstDirection;
            this.Column5.ValueMember = "strKey";
            this.Column5.DisplayMember = "strDisplay";

            //金额类型
            lstMoneyType = new List<DataDisplayValue>();
            // Money type is stored as the one-letter codes D and C. tv_sheet_AfterSelect
            // upper-cases stored values so that lower-case data still matches these keys.
            lstMoneyType.Add(new DataDisplayValue("D", "单据金额"));
            lstMoneyType.Add(new DataDisplayValue("C", "成本金额"));
            Column6.DataSource = lstMoneyType;
            this.Column6.ValueMember = "strKey";
            this.Column6.DisplayMember = "strDisplay";

            //税务类型
            lstTaxType = new List<DataDisplayValue>();
            // A one-space key offers a blank choice next to H and W.
            lstTaxType.Add(new DataDisplayValue(" ", " "));
            lstTaxType.Add(new DataDisplayValue("H", "含税"));
            lstTaxType.Add(new DataDisplayValue("W", "未税"));
            Column7.DataSource = lstTaxType;
            this.Column7.ValueMember = "strKey";
            this.Column7.DisplayMember = "strDisplay";

            // Errors from this query land in the shared err field.
            this.dtSubjectID = MideVelDao.GetSheetBaseConfig("%", "05", ref err);


            // For versions XLS and HMY, the Subject_ID and display_name columns are added if
            // missing and display_name is composed per row. For every other version the table is
            // bound as returned, so it must already carry both columns.
            if (MideVelParm.VsersionSet == "XLS" || MideVelParm.VsersionSet == "HMY")
            {
                if (!dtSubjectID.Columns.Contains("Subject_ID"))
                {
                    dtSubjectID.Columns.Add("Subject_ID");
                }
                if (!dtSubjectID.Columns.Contains("display_name"))
                {
                    dtSubjectID.Columns.Add("display_name");
                }

                // Per row, Subject_About is upper-cased (the column must exist, or the indexer
                // throws), and display_name is built as "[" + Subject_ID + "]" + Subject_Name. For
                // example, ID "1001" with name "Cash" gives "[1001]Cash".
                for (int i = 0; i < dtSubjectID.Rows.Count; i++)
                {
                    dtSubjectID.Rows[i]["Subject_About"] = dtSubjectID.Rows[i]["Subject_About"].ToString().ToUpper();
                    dtSubjectID.Rows[i]["display_name"] = "[" + dtSubjectID.Rows[i]["Subject_ID"].ToString() + "]" + dtSubjectID.Rows[i]["Subject_Name"].ToString();
                }
            }

            // With ValueMember Subject_ID, the grid's subject_id values are matched against this
            // column.
            this.Column4.DataSource = dtSubjectID;
            this.Column4.ValueMember = "Subject_ID";
            this.Column4.DisplayMember = "display_name";

        }

        /// <summary>
        /// Rebuilds the tree with one top-level node per row from GetSheetTypeList. Each node's
        /// Name is the trimmed Sheet_id and its Text is the trimmed description. Selecting the
        /// first node raises AfterSelect, which loads that type into the grid.
        /// </summary>
        public void InitTreeView()
        {
            // The query runs before the InvokeRequired check. When called from a worker thread, it
            // runs once there and again on the UI thread after the re-invoke.
            DataTable dtSheetType = MideVelDao.GetSheetTypeList(ref err);

            if (this.InvokeRequired)
            {
                ControlDelegate mcd = new ControlDelegate(InitTreeView);
                this.Invoke(mcd);
                return;
            }
            // Clearing drops the current selection. With rows, reselecting node 0 below reloads
            // the grid and header. With zero rows, the grid and label keep their last contents.
            this.tv_sheet.Nodes.Clear();

            for (int i = 0; i < dtSheetType.Rows.Count; i++)
            {
                TreeNode newtree = new TreeNode();

                // Node Name carries the sheet id that AfterSelect, btnAdd_Click and btnSave_Click
                // use as the key.
                newtree.Name = dtSheetType.Rows[i]["Sheet_id"].ToString().Trim();
                newtree.Text = dtSheetType.Rows[i]["description"].ToString().Trim();
                this.tv_sheet.Nodes.Add(newtree);
            }
            //展开节点
            this.tv_sheet.ExpandAll();
            //选中第一个节点
            if (dtSheetType.Rows.Count > 0)
            {
                // This assignment raises tv_sheet_AfterSelect.
                this.tv_sheet.SelectedNode = this.tv_sheet.Nodes[0];
            }
        }

        #endregion


        /// <summary>
        /// Replaces both tables with the chosen sheet's data, so unsaved edits to the previous type
        /// are dropped. It normalizes the detail table for some versions, binds the grid, and sets
        /// the label, the voucher-word combo and the DB/CB checkbox from the first header row.
        /// </summary>
        private void tv_sheet_AfterSelect(object sender, TreeViewEventArgs e)
        {
            TreeNode newTree = this.tv_sheet.SelectedNode;

            if (newTree == null)
            {
                return;
            }
            string strSheetId = newTree.Name;
            //加载数据刷新单据凭证字
            dtSheetMaster = MideVelDao.GetSheetMasterConfig(strSheetId, ref err);
            //加载表格刷新单据分录  
            dtSheetDetail = MideVelDao.GetSheetDetailConfig(strSheetId, ref err);

            // Runs only when detail rows exist and the version is one of XLS, BLD, WX, HMY or YY.
            // The slash delimiters match whole codes: "WX" matches via "/WX/", while "X" would
            // not, because "/X/" is not in the string.
            if (dtSheetDetail != null && dtSheetDetail.Rows.Count > 0 && "/XLS/BLD/WX/HMY/YY/".Contains("/" + MideVelParm.VsersionSet + "/"))
            {
                if (!dtSheetDetail.Columns.Contains("other1"))
                {
                    dtSheetDetail.Columns.Add("other1");
                }

                if (!dtSheetDetail.Columns.Contains("other2"))
                {
                    dtSheetDetail.Columns.Add("other2");
                }
                // FillData maps grid column i to table column i, so this order decides the
                // binding. subject_id, direction, moneyType and taxtype land on the combo columns
                // Column4 to Column7. With branch flag "1", branch_code becomes the tenth column
                // and binds to Column10.
                string[] arrayCol = new string[] { "flow_id", "sheet_id", "sequence", "subject_id", "direction", "moneyType", "taxtype", "other1", "other2" };

                if (MideVelParm.BranchSysFlag == "1")
                {
                    arrayCol = new string[] { "flow_id", "sheet_id", "sequence", "subject_id", "direction", "moneyType", "taxtype", "other1", "other2", "branch_code" };
                }


                // ToTable(false, ...) builds a new table with only these columns, in this order. A
                // name missing from the source table makes it throw.
                dtSheetDetail = dtSheetDetail.DefaultView.ToTable(false, arrayCol);

                for (int i = 0; i < dtSheetDetail.Rows.Count; i++)
                {
                    // DataTable column lookup ignores case here, so "Sheet_ID" reaches the
                    // sheet_id column. Upper-casing lets values such as "d" or "h" match the combo
                    // keys.
                    dtSheetDetail.Rows[i]["Sheet_ID"] = dtSheetDetail.Rows[i]["Sheet_ID"].ToString().ToUpper();
                    dtSheetDetail.Rows[i]["TaxType"] = dtSheetDetail.Rows[i]["TaxType"].ToString().ToUpper();
                    dtSheetDetail.Rows[i]["MoneyType"] = dtSheetDetail.Rows[i]["MoneyType"].ToString().ToUpper();

                    // Marks each rewritten row Unchanged, so the normalization itself is not seen
                    // as an edit when btnSave_Click checks RowState.
                    dtSheetDetail.Rows[i].AcceptChanges();
                }

            }

            // For other versions the table is bound unprojected, so its columns must already line
            // up position by position with the grid columns.
            FillData(dgv_sheet, dtSheetDetail, true);

            //加载单据名称
            lbSheet.Text = newTree.Text;
            // With no header row, the combo and the checkbox keep the values from the previous
            // selection.
            if (dtSheetMaster != null && dtSheetMaster.Rows.Count > 0)
            {
                if (!dtSheetMaster.Columns.Contains("other1"))
                {
                    dtSheetMaster.Columns.Add("other1");
                }

                if (!dtSheetMaster.Columns.Contains("other2"))
                {
                    dtSheetMaster.Columns.Add("other2");
                }


                // Only the first header row is read.
                string strvoucher_word = dtSheetMaster.Rows[0]["Voucher_Word"].ToString().Trim(); //得到数据库记录的详细项
                string strsheet_id = dtSheetMaster.Rows[0]["Sheet_ID"].ToString().Trim();
                string strother1 = dtSheetMaster.Rows[0]["other1"].ToString().Trim();


                // The auto-generate checkbox is shown only for DB and CB. It is checked when
                // other1 is "1"; an empty string or "0" leaves it unchecked.
                if (strsheet_id == "DB" || strsheet_id == "CB")
                {
                    this.cBox_auto_io.Visible = true;
                    if (strother1 == "1")
                    {
                        this.cBox_auto_io.Checked = true;
                    }
                    else
                    {
                        this.cBox_auto_io.Checked = false;
                    }
                }
                else
                {
                    this.cBox_auto_io.Visible = false;
                }

                // Selects the combo item whose voucher_word equals the stored value.
                cBox_voucher_word.SelectedValue = strvoucher_word;               
            }
        }

        #region 数据显示相关方法
        //填充数据函数
        private void FillData(DataGridView dgv, DataTable dt, Boolean blIniCol)
        {
            // Marshals to the UI thread with the same arguments and returns, so the binding below
            // always runs on the UI thread.
            if (this.InvokeRequired)
            {
                FillDataDelegate mfd = new FillDataDelegate(FillData);
                this.Invoke(mfd, new object[] { dgv, dt, blIniCol });
                return;
            }
            // A null table leaves the current binding untouched.
            if (dt == null)
                return;
            // Grid column i takes table column i's name as DataPropertyName and Name. The grid
            // must have at least as many columns as the table, or the index throws. For example,
            // the 10-column branch projection renames Column10 to branch_code.
            if (blIniCol)
            {
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    dgv.Columns[i].DataPropertyName = dt.Columns[i].ColumnName; ;
                    dgv.Columns[i].Name = dt.Columns[i].ColumnName;

                }
            }

            // Automatic column generation is off, so only the designer columns appear. Clearing
            // DataSource first forces a rebind even when the same table instance is assigned
            // again.
            dgv.AutoGenerateColumns = false;
            //绑定数据源
            dgv.DataSource = null;
            dgv.DataSource = dt;
        }

        #endregion

        #region 关闭相关内容
        /// <summary>
        /// Only raises CloseFather; the form does not close itself here.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            CloseFather();
        }
        #endregion

        #region 判断是否修改数据
        /// <summary>
        /// Trims string values for display only. The values stored in the table keep any padding.
        /// </summary>
        private void DGV_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.Value is string)
            {
                e.Value = e.Value.ToString().Trim();
            }
        }

        /// <summary>
        /// Numbers row headers from 1, based on the row index: row index 0 shows "1", row index 4
        /// shows "5".
        /// </summary>
        private void DGV_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
        {
            int curRow = e.Row.Index + 1;
            e.Row.HeaderCell.Value = String.Format("{0}", curRow);
        }

        /// <summary>
        /// Switches the combo between free text (DropDown) and list-only (DropDownList). It stores
        /// the flag as "True" or "False" in MideVelParm.WordFlag and in the ini file under section
        /// app_env, key WordFlag.
        /// </summary>
        private void cbx_flag_CheckedChanged(object sender, EventArgs e)
        {
            if (this.cbx_flag.Checked)
            {
                this.cBox_voucher_word.DropDownStyle = ComboBoxStyle.DropDown;
                this.cBox_voucher_word.Focus();
            }
            else
            {
                this.cBox_voucher_word.DropDownStyle = ComboBoxStyle.DropDownList;
            }

            MideVelIniFile parms = new MideVelIniFile(IniFileStr);

            MideVelParm.WordFlag = this.cbx_flag.Checked.ToString();
            parms.IniWriteValue("app_env", "WordFlag", MideVelParm.WordFlag);

    
        }


        #endregion



        /// <summary>
        /// Appends a detail row for the selected type. It uses direction 借, money type D and tax
        /// type H, and leaves the subject empty; btnSave_Click refuses to save until a subject is
        /// chosen.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (this.tv_sheet.SelectedNode == null)
                return;
            string strSheet_ID = this.tv_sheet.SelectedNode.Name;


            DataRow newRow1 = this.dtSheetDetail.Rows.Add();
            newRow1["Sheet_Id"] = strSheet_ID;
            // Sequence is the row count after adding: with 3 rows already present, the new row
            // gets "4".
            newRow1["Sequence"] = this.dtSheetDetail.Rows.Count.ToString();
            newRow1["Subject_Id"] = "";
            newRow1["Direction"] = "借";
            newRow1["MoneyType"] = "D";
            newRow1["TaxType"] = "H";
            dgv_sheet.DataSource = this.dtSheetDetail;

            // When the type has no header row yet, one is added with default values so that
            // btnSave_Click passes its header-row check and writes the voucher word from the
            // combo.
            if (this.dtSheetMaster.Rows.Count < 1)
            {
                DataRow newRow2 = this.dtSheetMaster.Rows.Add();
                newRow2["Voucher_Word"] = "记账";
                newRow2["AllToOne_Code"] = "N";
                newRow2["Sheet_ID"] = strSheet_ID;
            }


        }

        /// <summary>
        /// Removes the grid row holding the current cell. Through the binding this deletes the
        /// DataRow: a stored row becomes Deleted and is sent as a delete on save, while a row added
        /// since the last load disappears entirely.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            //用于单据分类的删除
            if (dgv_sheet.CurrentCell == null) return;
            int delRowIndex = dgv_sheet.CurrentCell.RowIndex;  //获取删除的行
            if (delRowIndex < 0)
                return;
            DataGridViewRow delRow = dgv_sheet.Rows[delRowIndex];
            dgv_sheet.Rows.Remove(delRow);

        }

        /// <summary>
        /// Shows a notice when dtSheetDetail has pending changes and returns true in every case.
        /// </summary>
        private bool NeedUpdate()
        {
            //判断dtSheetDetail是否有变化
            if (this.dtSheetDetail.GetChanges() != null)
            {
                MessageBox.Show("数据已经发生改变，是否提交 ？", "提示");
            }
            return true;
        }

        /// <summary>
        /// Builds the SQL batch and the request models for the header and the detail rows. Nothing
        /// is sent unless at least one statement was built.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            DataTable dtMasterChange = dtSheetMaster.GetChanges();
            DataTable dtDetailChange = dtSheetDetail.GetChanges();
            // Creates fresh request models for this save. Each operation's param_list is created
            // when its first entry is added.
            InitModel("1");
            if (this.tv_sheet.SelectedNode == null)
                return;
            // Without a header row nothing is saved, including any detail edits.
            if (this.dtSheetMaster.Rows.Count < 1)
                return;

            string strSheetID = this.tv_sheet.SelectedNode.Name;

            string strsql = "";
            string strsql_master = "";



            #region 保存单据凭证字
            // For each header row: if the combo text differs from the stored voucher word, the
            // code deletes and re-inserts the row with the new word. Otherwise, if only other1
            // changed, it issues an update. If neither changed, no statement is built.
            for (int i = 0; i < dtSheetMaster.Rows.Count; i++)
            {
                strsql = "";
                // In DropDownList mode, Text is the display text of the selected voucher word.
                string voucher = this.cBox_voucher_word.Text.Trim();

                string other1 = "";

                // other1 is "1" or "0" from the checkbox for DB and CB, and an empty string for
                // every other type.
                if (dtSheetMaster.Rows[i]["Sheet_ID"].ToString().Trim() == "DB" || dtSheetMaster.Rows[i]["Sheet_ID"].ToString().Trim() == "CB")
                {
                    other1 = this.cBox_auto_io.Checked ? "1" : "0";
                }
                else
                {
                    other1 = "";
                }

                if (dtSheetMaster.Rows[i]["Voucher_Word"].ToString().Trim() != voucher)
                {
                    SheetBaseConfig sheetbaseconfig = new SheetBaseConfig();

                    sheetbaseconfig.sheet_id = strSheetID;
                    sheetbaseconfig.other1 = other1;
                    sheetbaseconfig.summary = dtSheetMaster.Rows[i]["summary"].ToString().Trim();
                    sheetbaseconfig.other2 = dtSheetMaster.Rows[i]["other2"].ToString().Trim();
                    sheetbaseconfig.summary_desc = dtSheetMaster.Rows[i]["summary_desc"].ToString().Trim();
                    sheetbaseconfig.voucher_word = voucher;

                    if (dtSheetMaster.Columns.Contains("id"))
                    {
                        string strID = dtSheetMaster.Rows[i]["id"].ToString().Trim();
                    }

                    sheetbaseconfig.branch_code = MideVelParm.BranchNo;

                    sheetbase_delete.cust_id = MideVelParm.XLSCustNo;

                    if (MideVelParm.BranchSysFlag == "1")
                    {
                        sheetbase_delete.table_name = "finance_t_sheet_baseconfig_branch";
                    }
                    else
                    {
                        sheetbase_delete.table_name = "finance_t_sheet_baseconfig";
                    }

                    sheetbase_delete.oper_type = "delete";

                    if (sheetbase_delete.param_list == null)
                    {
                        sheetbase_delete.param_list = new List<object>();
                    }

                    // The same SheetBaseConfig object goes into both the delete list and the add
                    // list.
                    sheetbase_delete.param_list.Add(sheetbaseconfig);

                    sheetbase_add.cust_id = MideVelParm.XLSCustNo;

                    if (MideVelParm.BranchSysFlag == "1")
                    {
                        sheetbase_add.table_name = "finance_t_sheet_baseconfig_branch";
                    }
                    else
                    {
                        sheetbase_add.table_name = "finance_t_sheet_baseconfig";
                    }

                    sheetbase_add.oper_type = "add";

                    if (sheetbase_add.param_list == null)
                    {
                        sheetbase_add.param_list = new List<object>();
                    }

                    sheetbase_add.param_list.Add(sheetbaseconfig);





                    // The four WHERE and column variants come from two switches. XLS and HMY add
                    // Cust_Id, and branch flag "1" targets the branch table with branch_code.
                    // AllToOne_Code is always inserted as 'N'.
                    if (MideVelParm.VsersionSet == "XLS" || MideVelParm.VsersionSet == "HMY")
                    {
                        if (MideVelParm.BranchSysFlag == "1")
                        {
                            strsql = "delete from Finance_t_Sheet_BaseConfig_Branch  WHERE Sheet_ID = '" + EscapeSqlText(strSheetID) + "' and Cust_Id='" + MideVelParm.XLSCustNo + "' and branch_code='" + MideVelParm.BranchNo + "';";
                            strsql = strsql + "INSERT INTO Finance_t_Sheet_BaseConfig_Branch(Sheet_ID,Voucher_Word,AllToOne_Code,other1,Cust_Id,branch_code) " +
                                              "VALUES ('" + EscapeSqlText(strSheetID) + "','" + EscapeSqlText(voucher) + "','N','" + EscapeSqlText(other1) + "','" + MideVelParm.XLSCustNo + "','" + MideVelParm.BranchNo + "' );";
                        }
                        else
                        {
                            strsql = "delete from Finance_t_Sheet_BaseConfig  WHERE Sheet_ID = '" + EscapeSqlText(strSheetID) + "' and Cust_Id='" + MideVelParm.XLSCustNo + "';";
                            strsql = strsql + "INSERT INTO Finance_t_Sheet_BaseConfig(Sheet_ID,Voucher_Word,AllToOne_Code,other1,Cust_Id) " +
                                              "VALUES ('" + EscapeSqlText(strSheetID) + "','" + EscapeSqlText(voucher) + "','N','" + EscapeSqlText(other1) + "','" + MideVelParm.XLSCustNo + "' );";
                        }
                    }
                    else
                    {
                        if (MideVelParm.BranchSysFlag == "1")
                        {
                            strsql = "delete from Finance_t_Sheet_BaseConfig_Branch  WHERE Sheet_ID = '" + EscapeSqlText(strSheetID) + "' and branch_code='" + MideVelParm.BranchNo + "';";
                            strsql = strsql + "INSERT INTO Finance_t_Sheet_BaseConfig_Branch(Sheet_ID,Voucher_Word,AllToOne_Code,other1,branch_code) " +
                                                           "VALUES ('" + EscapeSqlText(strSheetID) + "','" + EscapeSqlText(voucher) + "','N','" + EscapeSqlText(other1) + "','" + MideVelParm.BranchNo + "' );";
                        }
                        else
                        {
                            strsql = "delete from Finance_t_Sheet_BaseConfig  WHERE Sheet_ID = '" + EscapeSqlText(strSheetID) + "';";
                            strsql = strsql + "INSERT INTO Finance_t_Sheet_BaseConfig(Sheet_ID,Voucher_Word,AllToOne_Code,other1) " +
                                              "VALUES ('" + EscapeSqlText(strSheetID) + "','" + EscapeSqlText(voucher) + "','N','" + EscapeSqlText(other1) + "' );";
                        }
                    }

                }
                else
                {
                    // For example, a DB row stored with other1 "" and the checkbox unchecked gives
                    // "0", which differs, so an update is built.
                    if (dtSheetMaster.Rows[i]["other1"].ToString().Trim() != other1)
                    {

                        if (MideVelParm.BranchSysFlag == "1")
                        {
                            strsql = strsql + "update Finance_t_Sheet_BaseConfig_Branch set other1='" + EscapeSqlText(other1) + "' where  Sheet_ID = '" + EscapeSqlText(strSheetID) + "' and branch_code='" + MideVelParm.BranchNo + "'";
                        }
                        else
                        {
                            strsql = strsql + "update Finance_t_Sheet_BaseConfig set other1='" + EscapeSqlText(other1) + "' where  Sheet_ID = '" + EscapeSqlText(strSheetID) + "' ";
                        }


                        // Each statement ends with a semicolon so that all of them can be joined
                        // into one batch string.
                        if (MideVelParm.VsersionSet == "XLS" || MideVelParm.VsersionSet == "HMY")
                        {
                            strsql = strsql + " and Cust_Id='" + MideVelParm.XLSCustNo + "';";
                        }
                        else
                        {
                            strsql += " ;";
                        }

                        SheetBaseConfig sheetbaseconfig = new SheetBaseConfig();

                        sheetbaseconfig.sheet_id = strSheetID;
                        sheetbaseconfig.other1 = other1;
                        sheetbaseconfig.summary = dtSheetMaster.Rows[i]["summary"].ToString().Trim();
                        sheetbaseconfig.other2 = dtSheetMaster.Rows[i]["other2"].ToString().Trim();
                        sheetbaseconfig.summary_desc = dtSheetMaster.Rows[i]["summary_desc"].ToString().Trim();
                        sheetbaseconfig.voucher_word = dtSheetMaster.Rows[i]["voucher_word"].ToString().Trim();

                        if (dtSheetMaster.Columns.Contains("id"))
                        {
                            // The id must parse as Int32, or Convert throws FormatException.
                            sheetbaseconfig.id = Convert.ToInt32(dtSheetMaster.Rows[i]["id"].ToString().Trim());
                        }

                        sheetbaseconfig.alltoone_code = "N";

                        sheetbaseconfig.branch_code = MideVelParm.BranchNo;

                        sheetbase_update.cust_id = MideVelParm.XLSCustNo;

                        if (MideVelParm.BranchSysFlag == "1")
                        {
                            sheetbase_update.table_name = "finance_t_sheet_baseconfig_branch";
                        }
                        else
                        {
                            sheetbase_update.table_name = "finance_t_sheet_baseconfig";
                        }

                        sheetbase_update.oper_type = "update";

                        if (sheetbase_update.param_list == null)
                        {
                            sheetbase_update.param_list = new List<object>();
                        }

                        sheetbase_update.param_list.Add(sheetbaseconfig);

                    }
                }

                if (strsql != "")
                {
                    strsql_master += strsql;
                }
            }





            #endregion

            #region 保存单据分录

            // Unchanged rows produce no statement. Deleted, Modified and Added rows each build one
            // statement and one request entry.
            for (int i = 0; i < dtSheetDetail.Rows.Count; i++)
            {
                string strFlowId = "";
                strsql = "";
                if (dtSheetDetail.Rows[i].RowState == DataRowState.Deleted)
                {
                    // A deleted row's values can only be read through the Original version;
                    // reading the current version throws.
                    strFlowId = dtSheetDetail.Rows[i]["Flow_ID", DataRowVersion.Original].ToString();
                    if (MideVelParm.BranchSysFlag == "1")
                    {
                        strsql = "delete from Finance_t_Sheet_SubjectConfig_Branch where Flow_ID='" + EscapeSqlText(strFlowId) + "' and branch_code='" + MideVelParm.BranchNo + "'";
                    }
                    else
                    {
                        strsql = "delete from Finance_t_Sheet_SubjectConfig where Flow_ID='" + EscapeSqlText(strFlowId) + "'";
                    }

                    if (MideVelParm.VsersionSet == "XLS" || MideVelParm.VsersionSet == "HMY")
                    {
                        strsql = strsql + " and Cust_Id='" + MideVelParm.XLSCustNo + "';";
                    }
                    else
                    {
                        strsql += " ;";
                    }

                    SheetSubjectConfig sheetsubjectconfig = new SheetSubjectConfig();
                    // Flow_ID must be numeric to convert to Int64.
                    sheetsubjectconfig.flow_id = Convert.ToInt64(strFlowId);
                    sheetsubjectconfig.sheet_id = dtSheetDetail.Rows[i]["Sheet_Id", DataRowVersion.Original].ToString();
                    sheetsubjectconfig.sequence = Convert.ToInt32(dtSheetDetail.Rows[i]["Sequence", DataRowVersion.Original].ToString());
                    sheetsubjectconfig.subject_id = dtSheetDetail.Rows[i]["Subject_Id", DataRowVersion.Original].ToString();
                    sheetsubjectconfig.direction = dtSheetDetail.Rows[i]["Direction", DataRowVersion.Original].ToString();
                    sheetsubjectconfig.moneytype = dtSheetDetail.Rows[i]["MoneyType", DataRowVersion.Original].ToString();
                    sheetsubjectconfig.taxtype = dtSheetDetail.Rows[i]["TaxType", DataRowVersion.Original].ToString();

                    sheetsubjectconfig.branch_code = MideVelParm.BranchNo;

                    sheetsub_delete.cust_id = MideVelParm.XLSCustNo;

                    if (MideVelParm.BranchSysFlag == "1")
                    {
                        sheetsub_delete.table_name = "finance_t_sheet_subjectconfig_branch";
                    }
                    else
                    {
                        sheetsub_delete.table_name = "finance_t_sheet_subjectconfig";
                    }

                    sheetsub_delete.oper_type = "delete";

                    if (sheetsub_delete.param_list == null)
                    {
                        sheetsub_delete.param_list = new List<object>();
                    }

                    sheetsub_delete.param_list.Add(sheetsubjectconfig);


                }
                else
                {
                    string strSheet_ID = dtSheetDetail.Rows[i]["Sheet_Id"].ToString();
                    string strSequence = dtSheetDetail.Rows[i]["Sequence"].ToString();
                    string strSubject_ID = dtSheetDetail.Rows[i]["Subject_Id"].ToString();
                    string strDirection = dtSheetDetail.Rows[i]["Direction"].ToString();
                    string strMoneyType = dtSheetDetail.Rows[i]["MoneyType"].ToString();
                    string strTaxType = dtSheetDetail.Rows[i]["TaxType"].ToString();

                    // An empty subject stops the whole save before anything is sent, including
                    // statements already built for earlier rows.
                    if (String.IsNullOrEmpty(strSubject_ID))
                    {
                        MessageBox.Show("科目不允许为空", "提示信息");
                        return;
                    }

                    SheetSubjectConfig sheetsubjectconfig = new SheetSubjectConfig();

                    sheetsubjectconfig.sheet_id = strSheet_ID;
                    sheetsubjectconfig.sequence = Convert.ToInt32(strSequence);
                    sheetsubjectconfig.subject_id = strSubject_ID;
                    sheetsubjectconfig.direction = strDirection;
                    sheetsubjectconfig.moneytype = strMoneyType;
                    sheetsubjectconfig.taxtype = strTaxType;

                    sheetsubjectconfig.branch_code = MideVelParm.BranchNo;

                    if (dtSheetDetail.Rows[i].RowState == DataRowState.Modified)
                    {
                        // Flow_ID is converted to Int64 and placed in the WHERE clause without
                        // quotes. The other fields, including Sequence, are written as quoted
                        // strings.
                        strFlowId = dtSheetDetail.Rows[i]["Flow_ID"].ToString();

                        sheetsubjectconfig.flow_id = Convert.ToInt64(strFlowId);

                        if (MideVelParm.BranchSysFlag == "1")
                        {
                            strsql = "update Finance_t_Sheet_SubjectConfig_Branch set " +
                                   "Sheet_Id = '" + EscapeSqlText(strSheet_ID) + "'," +
                                   "Sequence = '" + EscapeSqlText(strSequence) + "'," +
                                   "Subject_Id = '" + EscapeSqlText(strSubject_ID) + "'," +
                                   "Direction= '" + EscapeSqlText(strDirection) + "'," +
                                    "MoneyType ='" + EscapeSqlText(strMoneyType) + "', " +
                                    "TaxType= '" + EscapeSqlText(strTaxType) + "' " +
                                    " where Flow_ID =" + sheetsubjectconfig.flow_id + " and branch_code='" + MideVelParm.BranchNo + "'";
                        }
                        else
                        {
                            strsql = "update Finance_t_Sheet_SubjectConfig set " +
                                    "Sheet_Id = '" + EscapeSqlText(strSheet_ID) + "'," +
                                    "Sequence = '" + EscapeSqlText(strSequence) + "'," +
                                    "Subject_Id = '" + EscapeSqlText(strSubject_ID) + "'," +
                                    "Direction= '" + EscapeSqlText(strDirection) + "'," +
                                     "MoneyType ='" + EscapeSqlText(strMoneyType) + "', " +
                                     "TaxType= '" + EscapeSqlText(strTaxType) + "' " +
                                     " where Flow_ID =" + sheetsubjectconfig.flow_id;
                        }



                        if (MideVelParm.VsersionSet == "XLS" || MideVelParm.VsersionSet == "HMY")
                        {
                            strsql = strsql + " and  Cust_Id='" + MideVelParm.XLSCustNo + "';";
                        }
                        else
                        {
                            strsql += " ;";
                        }

                        sheetsub_update.cust_id = MideVelParm.XLSCustNo;

                        if (MideVelParm.BranchSysFlag == "1")
                        {
                            sheetsub_update.table_name = "finance_t_sheet_subjectconfig_branch";
                        }
                        else
                        {
                            sheetsub_update.table_name = "finance_t_sheet_subjectconfig";
                        }

                        sheetsub_update.oper_type = "update";

                        if (sheetsub_update.param_list == null)
                        {
                            sheetsub_update.param_list = new List<object>();
                        }

                        sheetsub_update.param_list.Add(sheetsubjectconfig);




                    }
                    else if (dtSheetDetail.Rows[i].RowState == DataRowState.Added)
                    {
                        // Inserts leave out Flow_ID, so its value is not set by this code.
                        if (MideVelParm.VsersionSet == "XLS" || MideVelParm.VsersionSet == "HMY")
                        {
                            if (MideVelParm.BranchSysFlag == "1")
                            {
                                strsql = "insert into  Finance_t_Sheet_SubjectConfig_Branch (Sheet_Id ,Sequence ,Subject_Id," +
                                         "Direction ,MoneyType ,TaxType,Cust_Id,branch_code) " +
                                         " values ('" + EscapeSqlText(strSheet_ID) + "','" + EscapeSqlText(strSequence) + "','" + EscapeSqlText(strSubject_ID) + "','" + EscapeSqlText(strDirection) + "','" + EscapeSqlText(strMoneyType) + "','" + EscapeSqlText(strTaxType) + "','" + MideVelParm.XLSCustNo + "','" + MideVelParm.BranchNo + "');";

                            }
                            else
                            {
                                strsql = "insert into  Finance_t_Sheet_SubjectConfig (Sheet_Id ,Sequence ,Subject_Id," +
                                         "Direction ,MoneyType ,TaxType,Cust_Id) " +
                                         " values ('" + EscapeSqlText(strSheet_ID) + "','" + EscapeSqlText(strSequence) + "','" + EscapeSqlText(strSubject_ID) + "','" + EscapeSqlText(strDirection) + "','" + EscapeSqlText(strMoneyType) + "','" + EscapeSqlText(strTaxType) + "','" + MideVelParm.XLSCustNo + "');";
                            }
                        }
                        else
                        {
                            if (MideVelParm.BranchSysFlag == "1")
                            {
                                strsql = "insert into  Finance_t_Sheet_SubjectConfig_Branch (Sheet_Id ,Sequence ,Subject_Id," +
                                         "Direction ,MoneyType ,TaxType,branch_code) " +
                                         " values ('" + EscapeSqlText(strSheet_ID) + "','" + EscapeSqlText(strSequence) + "','" + EscapeSqlText(strSubject_ID) + "','" + EscapeSqlText(strDirection) + "','" + EscapeSqlText(strMoneyType) + "','" + EscapeSqlText(strTaxType) + "','" + MideVelParm.BranchNo + "'); ";


                            }
                            else
                            {
                                strsql = "insert into  Finance_t_Sheet_SubjectConfig (Sheet_Id ,Sequence ,Subject_Id," +
                                        "Direction ,MoneyType ,TaxType) " +
                                         " values ('" + EscapeSqlText(strSheet_ID) + "','" + EscapeSqlText(strSequence) + "','" + EscapeSqlText(strSubject_ID) + "','" + EscapeSqlText(strDirection) + "','" + EscapeSqlText(strMoneyType) + "','" + EscapeSqlText(strTaxType) + "'); ";
                            }
                        }

                        sheetsub_add.cust_id = MideVelParm.XLSCustNo;
                        if (MideVelParm.BranchSysFlag == "1")
                        {
                            sheetsub_add.table_name = "finance_t_sheet_subjectconfig_branch";
                        }
                        else
                        {
                            sheetsub_add.table_name = "finance_t_sheet_subjectconfig";
                        }
                        sheetsub_add.oper_type = "add";

                        if (sheetsub_add.param_list == null)
                        {
                            sheetsub_add.param_list = new List<object>();
                        }

                        sheetsub_add.param_list.Add(sheetsubjectconfig);




                    }
                }

                if (strsql != "")
                {
                    strsql_master += strsql;
                }

            }
            #endregion

            // The six request models are always added in this order: header delete, update and
            // add, then detail delete, update and add. Models without entries are added too.
            if (strsql_master != "")
            {
                DataList.Add(sheetbase_delete);
                DataList.Add(sheetbase_update);
                DataList.Add(sheetbase_add);
                DataList.Add(sheetsub_delete);
                DataList.Add(sheetsub_update);
                DataList.Add(sheetsub_add);

                // TopMost is off during the call and the result message, then set to true whatever
                // it was before.
                this.TopMost = false;

                if (MideVelDao.Updata(strsql_master, ref err, DataList))
                {
                    // RefreshData reselects the first tree node, which reloads dtSheetDetail, so
                    // the AcceptChanges below acts on the newly loaded table.
                    RefreshData();

                    dtSheetDetail.AcceptChanges();

                    MessageBox.Show("保存成功！", "提示信息");

                }
                else
                {
                    // On failure err holds the message from Updata. The edited rows keep their
                    // states, so saving again rebuilds the same statements.
                    MessageBox.Show("保存失败！" + err, "提示信息");
                }

                this.TopMost = true;
            }

            // Drops the request models, so the next save starts from empty lists.
            InitModel("0");
        }

        /// <summary>
        /// Reloads the combo sources and the tree; the view returns to the first document type.
        /// </summary>
        public void RefreshData()
        {
            InitCombox();
            InitTreeView();
        }

        /// <summary>
        /// Handling DataError suppresses the default error dialog, for example when a cell value is
        /// not in its combo column's list.
        /// </summary>
        private void dgv_sheet_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {

        }

        private static string EscapeSqlText(string value)
        {
            // Doubles each single quote, so "a'b" becomes "a''b"; null becomes an empty string.
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Flag "1" creates a new DataList and the six request models; any other value sets all of
        /// them to null.
        /// </summary>
        private void InitModel(string flag)
        {
            if (flag == "1")
            {
                DataList = new List<RequestDataModel<object>>();

                #region 单据配置表实例化

                sheetbase_update = new RequestDataModel<Object>();

                sheetbase_delete = new RequestDataModel<Object>();

                sheetbase_add = new RequestDataModel<Object>();

                #endregion

                #region 单据科目配置表实例化

                sheetsub_update = new RequestDataModel<Object>();

                sheetsub_add = new RequestDataModel<Object>();

                sheetsub_delete = new RequestDataModel<Object>();
                #endregion

            }
            else
            {
                DataList = null;

                #region 单据配置表实例化

                sheetbase_update = null;

                sheetbase_delete = null;

                sheetbase_add = null;

                #endregion

                #region 单据科目配置表实例化

                sheetsub_update = null;

                sheetsub_add = null;

                sheetsub_delete = null;
                #endregion

            }

        }
    }
}
