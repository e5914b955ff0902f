/*
 * Sets up and saves a per-type mapping between inventory-software codes and accounting project
 * codes. OpenInit loads the full list into dtProject and copies it into dtShow. Picking a type
 * node in the tree filters dtProject into a new dtShow, which FillData binds to the grid through a
 * column-projected copy. SaveData finds the grid row for each dtShow row by ID and copies edits
 * back into dtShow. It then sends rows marked Modified or Added to MideVelDao.Updata, both as an
 * SQL batch and as structured request lists. NeedUpdate links grid edits to the save prompts, and
 * Invoke-based helpers let loading run away from the UI thread.
 */
#region 命名空间
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Sql;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Windows.Forms;
using midevel.MideVelModel;
using midevel.LoadingControl;

#endregion

namespace midevel
{
    public partial class MideVelSetForm_Page1 : Form
    {
        /// <summary>
        /// Used with Invoke so that parameterless setup methods re-run themselves on the UI thread.
        /// </summary>
        public delegate void ContrlDelegate();
        /// <summary>
        /// Matches FillData's signature so that FillData can marshal itself, with its arguments, to
        /// the UI thread.
        /// </summary>
        public delegate void FillDataDelegate(DataGridView dgv, DataTable dt, bool blIniCol);
        /// <summary>
        /// Raised by the close button, so the hosting container decides how the page is closed.
        /// </summary>
        public event ChildClose CloseFather;

        public delegate void ChildClose();
        /// <summary>
        /// Set by any grid cell edit and cleared after a load, a save, a refresh or a tree switch;
        /// SaveData and the tree-switch prompt depend on it.
        /// </summary>
        private Boolean NeedUpdate;

        /// <summary>
        /// Shared out-parameter that every MideVelDao call here receives by ref.
        /// </summary>
        string err = "";
        /// <summary>
        /// Set to true only once OpenInit's loading callback has finished.
        /// </summary>
        public Boolean IsOpened;

        #region 变量定义
        /// <summary>
        /// Full project list, trimmed; tree selections filter this table, and a successful save
        /// reloads it.
        /// </summary>
        System.Data.DataTable dtProject = new System.Data.DataTable();
        /// <summary>
        /// Rows of the currently selected type, in the order they had when selected; SaveData walks
        /// this table and relies on its row states.
        /// </summary>
        System.Data.DataTable dtShow = new System.Data.DataTable();
        #endregion

        #region 构造函数

        public MideVelSetForm_Page1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Called by the host instead of the Load handler, which is empty. All loading runs inside
        /// the LoadingHelper callback, so each UI-touching helper checks InvokeRequired itself.
        /// </summary>
        public void OpenInit()
        {
            try
            {
                dgv_project.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                dgv_project.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
                LoadingHelper.ShowLoading("正在数据加载中,请稍后.....", this, (obj) =>
                 {
                     InitCombox();
                     IniTreeView();
                     // Loads data only if both database and server are set, or if the version is
                     // in the slash-delimited list. Wrapping the version in slashes stops partial
                     // matches: "XLS" becomes "/XLS/" and matches, while "LS" becomes "/LS/" and
                     // does not.
                     if((MideVelParm.DatabaseSet != "" && MideVelParm.SeverNameSet != "") || ("/XLS/BLD/WX/HMY/YY/".Contains("/" + MideVelParm.VsersionSet + "/")))
                     { 
                         dtProject = DataTableTrim(MideVelDao.GetProjectListByType(ref err)) ?? new System.Data.DataTable();
                         // dtShow starts as an independent copy, so tree filtering and edits never
                         // change dtProject.
                         dtShow = dtProject.Copy();
                         FillData(dgv_project, dtShow, true);
                         // Marks every loaded row Unchanged, so SaveData later treats only real
                         // edits as Modified.
                         dtShow.AcceptChanges();
                         InitProject();
                     }
                     // Subscribed only after the first fill; NeedUpdate is then reset just below,
                     // so the page opens as unchanged.
                     dgv_project.CellValueChanged += new DataGridViewCellEventHandler(dgv_project_CellValueChanged);

                     NeedUpdate = false;
                     IsOpened = true;
                 });
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show("初始化设置窗口失败:" + e.Message, "提示");
                MideVelLog.WriteLog("初始化设置窗口失败:" + e.Message,"");
            }
        }
        #endregion

        #region 窗体事件

        private void MideVelSetForm_Page1_Load(object sender, EventArgs e)
        { 

        }
        #endregion

        #region 与数据库交互的方法

        /// <summary>
        /// Binds the project-type combo column to the type list. The key column names differ in
        /// case by version, so XLS and HMY use lower-case member names.
        /// </summary>
        private void InitCombox()
        {
            if (this.InvokeRequired)
            {
                ContrlDelegate c = new ContrlDelegate(InitCombox);
                this.Invoke(c);
                return;
            }      

            DataTable dt_project_type = DataTableTrim(MideVelDao.GetProjectTypeList(ref err));
            Column4.DataSource = dt_project_type;
            if (MideVelParm.VsersionSet == "XLS" || MideVelParm.VsersionSet == "HMY")
            {
                Column4.ValueMember = "protype_id";
                Column4.DisplayMember = "protype_name";
            }
            else
            {
                Column4.ValueMember = "ProType_Id";
                Column4.DisplayMember = "ProType_Name";
            }
        }
         
        /// <summary>
        /// Builds a root node with no Name and one child per project type, whose Name is the type
        /// id. When called off the UI thread, it re-invokes itself on the UI thread, where the type
        /// list is queried again.
        /// </summary>
        private void IniTreeView()
        {
            DataTable dtProType = MideVelDao.GetProjectTypeList(ref err);
            if (this.InvokeRequired)
            {
                ContrlDelegate c = new ContrlDelegate(IniTreeView);
                this.Invoke(c);
                return;
            }
            tv_project.Nodes.Clear();
            TreeNode tnNeworder = new TreeNode();
            tnNeworder.Text = "核算科目";
            this.tv_project.Nodes.Add(tnNeworder);
            for (int i = 0; i < dtProType.Rows.Count; i++)
            {
                TreeNode child = new TreeNode();
                child.Name = dtProType.Rows[i]["ProType_Id"].ToString().Trim();
                child.Text = dtProType.Rows[i]["ProType_Name"].ToString().Trim();
                tnNeworder.Nodes.Add(child);
            }
            tv_project.ExpandAll();
            // Selecting the root fires AfterSelect, which fills the grid with every type's rows.
            tv_project.SelectedNode = tnNeworder;

        }

        /// <summary>
        /// Binds dt to dgv. With blIniCol set, it first projects dt to a fixed column list and
        /// renames the grid columns to match. A null dt leaves the current binding in place.
        /// </summary>
        private void FillData(DataGridView dgv, DataTable dt, bool blIniCol)
        {

            if (this.InvokeRequired)
            {
                FillDataDelegate c = new FillDataDelegate(FillData);
                this.Invoke(c, new Object[] { dgv, dt, blIniCol });
                return;
            }
            if (dt == null)
            {
                return;
            }

            // These names are assigned to the designer's grid columns by position: jxc_id,
            // jxc_name, project_type (the combo), project_id, other1, other2, ID and, when branch
            // mode is on, branch_code. ToTable requires every listed column to exist in dt.
            string[] strColumns = new string[] { "jxc_id", "jxc_name", "project_type", "project_id", "other1", "other2", "ID" };
            if (MideVelParm.BranchSysFlag == "1")
            {
                strColumns = new string[] { "jxc_id", "jxc_name", "project_type", "project_id", "other1", "other2", "ID", "branch_code" };
            }
            if (blIniCol)
            {
                if (dgv == dgv_project && dt.Columns.Count >= 1)
                {
                    // The grid is bound to this projected copy, not to dtShow, so grid edits never
                    // reach dtShow; SaveData pairs each dtShow row with the grid row of the same ID
                    // and copies the edited values across itself.
                    dt = dt.DefaultView.ToTable(false, strColumns);
                }
              
                // Renaming the grid columns is what lets SaveData look cells up by names such as
                // "ID" and "project_id".
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    dgv.Columns[i].DataPropertyName = dt.Columns[i].ColumnName;
                    dgv.Columns[i].Name = dt.Columns[i].ColumnName;
                }
               
            }

            dgv.AutoGenerateColumns = false;
            // Clearing the source first forces a full rebind even when the same table is passed
            // again.
            dgv.DataSource = null;
            dgv.DataSource = dt;
        }

        #endregion

        #region 页面逻辑代码
        /// <summary>
        /// Offers to save pending edits before switching, then rebuilds dtShow from dtProject for
        /// the chosen type. Choosing "No" drops those edits, because dtShow is replaced.
        /// </summary>
        private void tv_project_AfterSelect(object sender, TreeViewEventArgs e)
        {
            TreeNode tn = tv_project.SelectedNode;
            if (tn == null)
            {
                return;
            }
            if (this.NeedUpdate)
            {
                if (MessageBox.Show("数据已经发生改变，是否保存？", "提示信息", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes)
                {
                    SaveData();
                }
            }
            string proType = tn.Name;
            // For example, a node named 02 gives the filter project_type = '02'. The root's empty
            // Name becomes 1=1, which matches all rows.
            string strExp = "project_type = '" + proType + "'";
            if (string.IsNullOrEmpty(proType))
            {
                strExp = "1=1";
            }

            DataRow[] drArr = dtProject.Select(strExp);

            // Used when nothing matches, because CopyToDataTable throws on an empty row set; the
            // clone keeps the schema so FillData can still project its columns.
            DataTable dtSelected = dtProject.Clone();

            if (drArr.Length > 0)
                dtSelected = drArr.CopyToDataTable();
            dtShow = dtSelected;
            FillData(dgv_project, dtShow, true);
            this.NeedUpdate = false;
        }

        /// <summary>
        /// Trims every string column in place and returns the same table, for example "  A01 " to
        /// "A01". A null input is returned as null.
        /// </summary>
        private DataTable DataTableTrim(DataTable dt)
        {
            if (dt != null)
            {
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    if (dt.Columns[i].DataType == typeof(string))
                    {
                        for (int r = 0; r < dt.Rows.Count; r++)
                        {
                            string content = dt.Rows[r][i].ToString().Trim();
                            dt.Rows[r][i] = content;
                        }
                    }
                }
            }
            return dt;
        }

        /// <summary>
        /// Doubles single quotes for string literals in the SQL that SaveData builds, so a'b
        /// becomes a''b. Null becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            SaveData();
        }

        /// <summary>
        /// 保存
        /// </summary>
        private void SaveData()
        {
            // Reports nothing to save, unless some cell edit has occurred since the last load,
            // save, refresh or tree switch.
            if (!this.NeedUpdate)
            {
                MessageBox.Show("没有需要更新保存的数据", "提示信息");
                return;
            }
            string strsave;
            string strlist = "";
            List<RequestDataModel<object>> tableInfo = new List<RequestDataModel<object>>();
            RequestDataModel<object> uploadData_modify = new RequestDataModel<object>();
            RequestDataModel<object> uploadData_add = new RequestDataModel<object>();

            DataTable dtChanges = dtShow.GetChanges();
            // Each dtShow row is paired with the grid row of the same ID, so a grid sorted by a
            // column header still saves its edits.
            for (int j = 0; j < dtShow.Rows.Count; j++)
            {
                strsave = "";

                ProjectInfo departInfo = new ProjectInfo();

                string ID = dtShow.Rows[j]["ID"].ToString();
                // Each dtShow row must have a grid row with the same ID, or First throws.
                DataGridViewRow gridRow = dgv_project.Rows.Cast<DataGridViewRow>().First(r => r.Cells["ID"].Value.ToString() == ID);
                string project_id = dtShow.Rows[j]["project_id"].ToString();
                string jxc_name = dtShow.Rows[j]["jxc_name"].ToString();
                string branch_code = "";
                string branch_code_show = "";
                if (MideVelParm.BranchSysFlag == "1")
                {
                    branch_code = dtShow.Rows[j]["branch_code"].ToString();
                    branch_code_show = gridRow.Cells["branch_code"].Value.ToString();
                }

                string ID_show = gridRow.Cells["ID"].Value.ToString();
                string project_id_show = gridRow.Cells["project_id"].Value.ToString();
                string jxc_name_show = gridRow.Cells["jxc_name"].Value.ToString();
                if (ID == ID_show)
                {
                    // Values are copied back only when the grid row differs from the dtShow row.
                    // Writing into dtShow is what marks the row Modified, which the update branch
                    // below depends on.
                    if (project_id != project_id_show || jxc_name != jxc_name_show || branch_code != branch_code_show)
                    {
                        dtShow.Rows[j]["project_id"] = project_id_show;
                        dtShow.Rows[j]["jxc_name"] = jxc_name_show;
                        project_id = project_id_show;
                        jxc_name = jxc_name_show;
                    }
                }
                // An empty ID leaves departInfo.id at its default value.
                if (ID != "")
                { 
                    departInfo.id =Convert.ToInt64(ID);
                }
                departInfo.jxc_id = dtShow.Rows[j]["jxc_id"].ToString();
                departInfo.jxc_name = jxc_name;
                departInfo.project_id = project_id;
                departInfo.project_type = dtShow.Rows[j]["project_type"].ToString();
                departInfo.other1 = dtShow.Rows[j]["other1"].ToString();
                departInfo.other2 = dtShow.Rows[j]["other2"].ToString();                
                departInfo.branch_code = branch_code;
                // Modified rows go into the update request and produce an UPDATE by ID. Rows in
                // any other state except Added leave strsave empty and add nothing.
                if (dtShow.Rows[j].RowState == DataRowState.Modified)
                {
                    uploadData_modify.oper_type = "update";
                    uploadData_modify.cust_id = MideVelParm.XLSCustNo;
                    uploadData_modify.table_name = MideVelParm.BranchSysFlag == "1" ? "finance_t_project_branch" : "finance_t_project";

                    if (uploadData_modify.param_list == null)
                    {
                        uploadData_modify.param_list = new List<object>();
                    }

                    uploadData_modify.param_list.Add(departInfo);


                    if (MideVelParm.BranchSysFlag == "1")
                    {
                        strsave = "update Finance_t_Project_Branch set project_id = '" + SqlText(project_id) + "',jxc_name='" + SqlText(jxc_name) + "',branch_code='" + SqlText(branch_code) + "' where ID =" + ID;
                    }
                    else
                    {
                        strsave = "update Finance_t_Project set project_id = '" + SqlText(project_id) + "',jxc_name='" + SqlText(jxc_name) + "' where ID =" + ID;
                    }
                    // For XLS and HMY, the update is also limited to the current customer number.
                    if (MideVelParm.VsersionSet == "XLS" || MideVelParm.VsersionSet == "HMY")
                    {
                        strsave = strsave + " and Cust_Id='" + SqlText(MideVelParm.XLSCustNo) + "';";
                    }
                    else
                    {
                        strsave = strsave + ";";
                    }
                }

                if (dtShow.Rows[j].RowState == DataRowState.Added)
                {
                    uploadData_add.oper_type = "add";
                    uploadData_add.cust_id = MideVelParm.XLSCustNo;
                    uploadData_add.table_name = MideVelParm.BranchSysFlag == "1" ? "finance_t_project_branch" : "finance_t_project";

                    if (uploadData_add.param_list == null)
                    {
                        uploadData_add.param_list = new List<object>();
                    }

                    uploadData_add.param_list.Add(departInfo);

                    // Inserts take their values from dtShow, which already holds the copied grid
                    // edits. The branch code comes from MideVelParm.BranchNo, not from the row.
                    if (MideVelParm.VsersionSet == "XLS" || MideVelParm.VsersionSet == "HMY")
                    {
                        if (MideVelParm.BranchSysFlag == "1")
                        {
                            strsave = "insert into  Finance_t_Project_Branch (jxc_id,jxc_name,project_type,project_id,other1,other2,Cust_Id,branch_code)  values( '" +
                              SqlText(dtShow.Rows[j]["jxc_id"].ToString()) + "','" + SqlText(dtShow.Rows[j]["jxc_name"].ToString()) + "','" +
                              SqlText(dtShow.Rows[j]["project_type"].ToString()) + "','" + SqlText(dtShow.Rows[j]["project_id"].ToString()) + "','" +
                              SqlText(dtShow.Rows[j]["other1"].ToString()) + "','" + SqlText(dtShow.Rows[j]["other2"].ToString()) + "','" + SqlText(MideVelParm.XLSCustNo) + "','" + SqlText(MideVelParm.BranchNo) + "');";

                        }
                        else
                        {
                            strsave = "insert into  Finance_t_Project (jxc_id,jxc_name,project_type,project_id,other1,other2,Cust_Id)  values( '" +
                             SqlText(dtShow.Rows[j]["jxc_id"].ToString()) + "','" + SqlText(dtShow.Rows[j]["jxc_name"].ToString()) + "','" +
                             SqlText(dtShow.Rows[j]["project_type"].ToString()) + "','" + SqlText(dtShow.Rows[j]["project_id"].ToString()) + "','" +
                             SqlText(dtShow.Rows[j]["other1"].ToString()) + "','" + SqlText(dtShow.Rows[j]["other2"].ToString()) + "','" + SqlText(MideVelParm.XLSCustNo) + "');";
                        }
                    }
                    else
                    {
                        if (MideVelParm.BranchSysFlag == "1")
                        {
                            strsave = "insert into  Finance_t_Project_Branch (jxc_id,jxc_name,project_type,project_id,other1,other2,branch_code)  values( '" +
                               SqlText(dtShow.Rows[j]["jxc_id"].ToString()) + "','" + SqlText(dtShow.Rows[j]["jxc_name"].ToString()) + "','" +
                               SqlText(dtShow.Rows[j]["project_type"].ToString()) + "','" + SqlText(dtShow.Rows[j]["project_id"].ToString()) + "','" +
                               SqlText(dtShow.Rows[j]["other1"].ToString()) + "','" + SqlText(dtShow.Rows[j]["other2"].ToString()) + "','" + SqlText(MideVelParm.BranchNo) + "');";
                        }
                        else
                        {
                            strsave = "insert into  Finance_t_Project (jxc_id,jxc_name,project_type,project_id,other1,other2)  values( '" +
                               SqlText(dtShow.Rows[j]["jxc_id"].ToString()) + "','" + SqlText(dtShow.Rows[j]["jxc_name"].ToString()) + "','" +
                               SqlText(dtShow.Rows[j]["project_type"].ToString()) + "','" + SqlText(dtShow.Rows[j]["project_id"].ToString()) + "','" +
                               SqlText(dtShow.Rows[j]["other1"].ToString()) + "','" + SqlText(dtShow.Rows[j]["other2"].ToString()) + "');";
                        }
                    }
                }
                if (strsave != "")
                {
                    strlist = strlist + strsave;
                }
            }


            // If an edit was made and then typed back to its old value, NeedUpdate is set but no
            // row differs, so strlist stays empty and neither message is shown.
            if (strlist != "")
            {
                // Both request objects are always added, even when one of them received no rows
                // and keeps its default fields.
                tableInfo.Add(uploadData_add);
                tableInfo.Add(uploadData_modify);
                if (MideVelDao.Updata(strlist, ref err, tableInfo))
                {
                    // Runs only after Updata succeeds, so on failure the rows keep their Modified
                    // or Added state and can be saved again. dtProject is reloaded, while dtShow
                    // and the grid keep their current rows.
                    dtShow.AcceptChanges();
                    this.NeedUpdate = false;
                    MessageBox.Show("保存成功！", "提示信息");
                    dtProject = DataTableTrim(MideVelDao.GetProjectListByType(ref err));
                }
                else
                {
                    MessageBox.Show("保存失败！", "提示信息");
                }
            }
        }

        /// <summary>
        /// Compares only row counts: if the ERP list has more rows than the local mapping list, the
        /// user is told to sync by hand. It always returns true.
        /// </summary>
        private Boolean InitProject()
        {
            //判断是否需要同步核算项目
            DataTable JXC_ItemList = MideVelDao.GetProjectListByType(ref err);
            DataTable ERP_ItemList = MideVelDao.GetAllProjectList(ref err);

            // With no local list, an empty clone of the ERP schema stands in, so any ERP rows at
            // all trigger the sync message.
            if (JXC_ItemList == null)
            {
                JXC_ItemList = ERP_ItemList.Clone();
                if (!JXC_ItemList.Columns.Contains("ID") || !JXC_ItemList.Columns.Contains("id"))
                {
                    JXC_ItemList.Columns.Add("ID");
                }
            }

            JXC_ItemList.AcceptChanges();

            if (ERP_ItemList.Rows.Count > JXC_ItemList.Rows.Count)
            {
                ShowMessage("ERP【核算项目】数据有更新，请在【核算项目】模块手工执行【更新核算项项目】按钮同步！");
            }

            return true;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Closing is left to whatever handler subscribed to CloseFather.
            CloseFather();
        }
        #endregion

        #region DataGridView event
        private void DGV_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
        }

        private void DGV_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
        {
        }

        /// <summary>
        /// Any cell change marks the page dirty, whatever the old value was.
        /// </summary>
        private void dgv_project_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            this.NeedUpdate = true;
        }


        #endregion


        /// <summary>
        /// Reloads the combo, the tree and both tables without OpenInit's version check, and
        /// without subscribing the change handler again. The tree rebuild selects the root, which
        /// refills the grid from the old dtProject, so the explicit fill after the reload is what
        /// shows fresh data.
        /// </summary>
        public void RefreshData()
        {
            InitCombox();
            IniTreeView();
            dtProject = DataTableTrim(MideVelDao.GetProjectListByType(ref err));
            dtShow = dtProject.Copy();
            FillData(dgv_project, dtShow, true);
            this.NeedUpdate = false;
        }

        /// <summary>
        /// Opens the sync window modally; this page's data is reloaded only if the host then calls
        /// RefreshData.
        /// </summary>
        private void btn_syn_Click(object sender, EventArgs e)
        {
            MideVelSynFrom Form = new MideVelSynFrom();

            Form.ShowDialog();
        }


        /// <summary>
        /// Shows the message box through Invoke, so InitProject can call it from the loading
        /// callback. It blocks the caller until the box is closed.
        /// </summary>
        public void ShowMessage(string msg)
        {
            this.Invoke(new MessageBoxShow(MessageBoxShow_F), new object[] { msg });
        }
        private delegate void MessageBoxShow(string msg);
        private void MessageBoxShow_F(string msg)
        {
            MessageBox.Show(msg, "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

    }
}
