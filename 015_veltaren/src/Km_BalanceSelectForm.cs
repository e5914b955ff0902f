/*
 * A picker dialog lists item categories, suppliers or departments in a grid, lets the user filter
 * them by code or name, and hands back the chosen code/name pairs in RtnNo, closing with
 * DialogResult.Yes (No on cancel). The constructors store the type and the multi-select flag, then
 * call IniChooseType, which builds matching DataTable and grid columns through InitDgv and fills
 * dtItem either from Km_BalanceDao or, for some Km_BalanceParm.VsersionSet values, from an HTTP
 * service through GetBSData. Queries filter a copy of dtItem, while the fresh-supplier checkbox
 * clears dtItem and reloads it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace veltaren
{
    public partial class Km_BalanceSelectForm : Form
    {
        #region 商品类部(或供应商)
        /// <summary>
        /// 传输  类别(cls) 或 供应商（sup）
        /// </summary>
        private string ParmType { get; set; }
        /// <summary>
        /// 是否为多选
        /// </summary>
        public bool MuLtiChoose { get; set; }
        /// <summary>
        /// 返回选择的值
        /// </summary>
        public List<DataDisplayValue> RtnNo { get; set; }
        /// <summary>
        /// Backing table for the grid. InitDgv creates it with the "choose" column first, then the
        /// code and name columns, and that order is what btnOK_Click relies on when it reads
        /// Cells[1] and Cells[2].
        /// </summary>
        private DataTable dtItem;

        /// <summary>
        /// This constructor never calls IniChooseType, so no columns or data are loaded and
        /// ParmType stays null.
        /// </summary>
        public Km_BalanceSelectForm()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 类别(cls) 或 供应商（sup）
        /// </summary>
        /// <param name="parm"></param>
        public Km_BalanceSelectForm(string parm)
        {
            InitializeComponent();
            ParmType = parm;
            // Columns come only from InitDgv, so a data source with extra columns shows only the
            // ones InitDgv declared.
            dgv_data.AutoGenerateColumns = false;             
            IniChooseType(parm);
        }
        /// <summary>
        /// 类别(cls) 或 供应商（sup）
        /// </summary>
        /// <param name="parm">类型</param>
        /// <param name="muLtiChoose">是否多选</param>
        public Km_BalanceSelectForm(string parm, bool muLtiChoose)
        {
            InitializeComponent();
            ParmType = parm;
            // MuLtiChoose has to be set before IniChooseType runs, because that method decides
            // whether the "choose" column is hidden. Setting the property after construction does
            // not show the column again.
            MuLtiChoose = muLtiChoose;
            dgv_data.AutoGenerateColumns = false;
            IniChooseType(parm);
        }
        /// <summary>
        /// 初始化数据
        /// </summary>
        /// <param name="type"></param>
        public string isfresh = "";
        /// <summary>
        /// Chooses the columns and the data source for "cls", "sup" or "dept". InitDgv always runs
        /// before any data is fetched, because GetBSData writes rows into the columns it creates.
        /// When a load fails, a message is shown and the method returns before the "choose" column
        /// visibility is adjusted.
        /// </summary>
        private void IniChooseType(string type)
        {
            cbx_freshsup.Visible = false;
            // The fresh-supplier checkbox is offered only for supplier lists under the
            // "BALANCETOOLDIR:XLS" setting, which is the only URL in GetBSData that carries
            // isfresh.
            if (Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:XLS" && type.Equals("sup"))
            {
                cbx_freshsup.Visible = true;
            }
            RtnNo = new List<DataDisplayValue>();
            String strErr = "";
            if (type == "cls")
            {
               
                InitDgv("C");               
                if (Km_BalanceParm.VsersionSet == "BLD" || Km_BalanceParm.VsersionSet == "WX" || Km_BalanceParm.VsersionSet == "XWZX" || Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:XLS"|| Km_BalanceParm.VsersionSet == "YY"|| Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:HMY")//接口取值
                {
                    GetBSData("C");
                }
                else
                {
                    // In this branch dtItem is replaced by the table the DAO returns, so the grid
                    // columns bind to it by DataPropertyName and that table's column names must
                    // match the ones InitDgv added.
                    dtItem = Km_BalanceDao.GetItemInfoByMode("C51", Km_BalanceParm.Branch, "", "", ref strErr);
                    if (strErr != "")
                    {
                        System.Windows.Forms.MessageBox.Show("查询信息失败！" + strErr, "提示信息");
                        return;
                    }
                    dgv_data.DataSource = dtItem;
                }

            }
            else if (type == "sup")
            {
                InitDgv("S");
                if (Km_BalanceParm.VsersionSet == "BLD" || Km_BalanceParm.VsersionSet == "WX" || Km_BalanceParm.VsersionSet == "XWZX" || Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:XLS" || Km_BalanceParm.VsersionSet == "YY" || Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:HMY")
                {
                    GetBSData("S");
                }
                else
                {
                    dtItem = Km_BalanceDao.GetItemInfoByMode("C5", Km_BalanceParm.Branch, "", "", ref strErr);
                    if (strErr != "")
                    {
                        System.Windows.Forms.MessageBox.Show("查询信息失败！" + strErr, "提示信息");
                        return;
                    }
                    dgv_data.DataSource = dtItem;
                }
            }
            else if (type == "dept")
            {
                InitDgv("D");
                // Departments are loaded only under the "ADV10" setting. Any other setting gets a
                // message and an empty grid.
                if (Km_BalanceParm.VsersionSet != "ADV10")
                {
                    MessageBox.Show("当前使用的ERP不支持按部门传秤");
                    return;
                }
                dtItem = Km_BalanceDao.GetItemInfoByMode("C55", Km_BalanceParm.Branch, "", "", ref strErr);
                if (strErr != "")
                {
                    System.Windows.Forms.MessageBox.Show("查询信息失败！" + strErr, "提示信息");
                    return;
                }
                // An empty result is reported the same way as an unsupported version, not as an
                // empty list.
                if (dtItem == null || dtItem.Rows.Count == 0)
                {
                    System.Windows.Forms.MessageBox.Show("当前使用的ERP不支持按部门传秤，请检查程序版本");
                    return;
                }
                dgv_data.DataSource = dtItem;
            }
            if (MuLtiChoose == false)//不是多选
            {
                dgv_data.Columns["choose"].Visible = false;
            }
        }

        private void Km_ScaleItemClassForm_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// In multi-select mode every row whose check cell holds "1", the TrueValue set in InitDgv,
        /// is added. With nothing ticked, RtnNo stays empty and the dialog still closes with Yes.
        /// In single-select mode, when there is no current cell the method returns without setting
        /// DialogResult, so the dialog stays open. RtnNo is only appended to, never cleared here.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            string code = "", name = "";

            if (MuLtiChoose)
            {
                for (int i = 0; i < dgv_data.Rows.Count; i++)
                {
                    if (dgv_data.Rows[i].Cells["choose"].Value != null
                        && dgv_data.Rows[i].Cells["choose"].Value.ToString() == "1")
                    {
                        code = dgv_data.Rows[i].Cells[1].Value.ToString().Trim();
                        name = dgv_data.Rows[i].Cells[2].Value.ToString().Trim();
                        RtnNo.Add(new DataDisplayValue(code, name));
                    }
                }
            }
            else//单选
            {
                if (dgv_data.CurrentCell == null)
                {
                    return;
                }
                code = dgv_data.Rows[dgv_data.CurrentRow.Index].Cells[1].Value.ToString().Trim();
                name = dgv_data.Rows[dgv_data.CurrentRow.Index].Cells[2].Value.ToString().Trim();
                RtnNo.Add(new DataDisplayValue(code, name));
            }
            this.DialogResult = DialogResult.Yes;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.No;
        }

        /// <summary>
        /// Double-click acts like OK, but only in single-select mode, so clicking a check cell
        /// twice in multi-select mode does not close the dialog.
        /// </summary>
        private void dgv_class_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (MuLtiChoose) return;//多选不触发
            btnOK_Click(btnOK, null);
        }        

        /// <summary>
        /// Builds a DataTable.Select filter on the code and name columns for the current type, with
        /// any type other than "cls" or "dept" using the supplier columns. For the input a'b on
        /// categories the filter becomes item_clsno like '%a''b%' or item_clsname like '%a''b%'.
        /// Empty input uses " 1 = 1" and shows every row. The grid is bound to a copy, so dtItem
        /// keeps all rows and each query starts again from the full set.
        /// </summary>
        private void btnQuery_Click(object sender, EventArgs e)
        {
            string str = this.tBoxWhere.Text.Trim();
            string colname1 = "";
            string colname2 = "";
            if (ParmType == "cls")
            {
                colname1 = "item_clsno";
                colname2 = "item_clsname";
            }
            else if (ParmType == "dept")
            {
                colname1 = "dept_no";
                colname2 = "dept_name";
            }
            else
            {
                colname1 = "supcust_no";
                colname2 = "sup_name";
            }
            string strWhere = " 1 = 1";
            if (str != "")
            {
                string likeStr = EscapeLikeValue(str);
                strWhere = colname1 + " like '%" + likeStr + "%' or   " + colname2 + " like '%" + likeStr + "%'";
            }
            // Clone keeps the schema, so when nothing matches the grid shows an empty table with
            // its columns. The length check is needed because CopyToDataTable throws on an empty
            // row array.
            DataTable dt = dtItem.Clone();
            var dr = dtItem.Select(strWhere);
            if (dr.Length != 0)
            {
                dt = dr.CopyToDataTable();
            }
            dgv_data.DataSource = dt;
        }

        /// <summary>
        /// 转义筛选条件中的特殊字符
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeLikeValue(string value)
        {
            // In DataColumn expressions, '*' and '%' are LIKE wildcards and '[' and ']' do the
            // escaping. Wrapping each of these in brackets makes it literal, for example 50%
            // becomes 50[%], and a single quote is doubled so the string literal is not cut short.
            StringBuilder sb = new StringBuilder();
            foreach (char ch in value)
            {
                if (ch == '[' || ch == ']' || ch == '*' || ch == '%')
                    sb.Append('[').Append(ch).Append(']');
                else if (ch == '\'')
                    sb.Append("''");
                else
                    sb.Append(ch);
            }
            return sb.ToString();
        }

        private void tBoxWhere_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter in the filter box runs the same query as the Query button.
            if (e.KeyChar=='\r')
            { btnQuery_Click(null,null); }
        }
        /// <summary>
        /// Fetches categories (mode "C") or suppliers (any other mode) over HTTP and appends them
        /// to dtItem, which the grid is bound to first so that the added rows appear. The endpoint
        /// depends on VsersionSet, and "XWZX" adds a custId segment to the default URL. dtItem must
        /// already hold the columns InitDgv made for the same mode. Rows are added to what is
        /// already there, so callers that reload clear dtItem first.
        /// </summary>
        public void GetBSData(string mode)
        {
            String strRtn, strErr = "";
            string url = "";
            dgv_data.AutoGenerateColumns = false;
            dgv_data.DataSource = dtItem;
            if (Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:XLS")
            {
                // isfresh is "1" when the fresh-supplier checkbox is ticked and empty otherwise.
                url = Km_BalanceParm.WebUrl + "/web/api/xinlingshou/sync/printPriceTagService.svc/getItemAttributeList?merchantId=" + Km_BalanceParm.merchanId + "&userId=" + Km_BalanceParm.userId + "&flag=" + mode + "&isFresh="+isfresh;
            }
            else if (Km_BalanceParm.VsersionSet == "YY")
            {
                url = Km_BalanceParm.WebUrl + "/api/FreshFoodLegend/GetItemAttributeList?flag=" + mode;
            }
            else if (Km_BalanceParm.VsersionSet == "BALANCETOOLDIR:HMY")
            {
                url = Km_BalanceParm.WebUrl + "/api/goods/scale/attribute/list/v1?MerchantId=" + Km_BalanceParm.merchanId + "&Flag=" + mode;
            }
            else
            {
                url = Km_BalanceParm.WebUrl + "/PrintPriceTagService.svc/GetItemAttributeList/flag=" + mode;
            }
            if (Km_BalanceParm.VsersionSet == "XWZX")
            {
                url = url + "/custId=" + Km_BalanceParm.WebCustid;
            }

            Km_Log.WriteLog("请求地址:" + url);
            // Request and reply are both logged. The reply is treated as XML and deserialized into
            // ItemData or SupData.
            strRtn = Km_HttpHelper.HttpByC("GET", url, "text/html;charset=UTF-8", 9000, "", ref strErr);
            Km_Log.WriteLog("返回数据:" + strRtn);

            // A reply that does not contain "xml" in any letter case counts as a failure. If it
            // carries a "msg" key, it is parsed as JSON and only that message is shown.
            if (!strRtn.ToLower().Contains("xml"))
            {//返回非xml认为失败
                string strmsg = strRtn.ToString();
                if (strmsg.ToLower().Contains("\"msg\""))
                    strmsg = JsonConvert.DeserializeObject<JObject>(strmsg)["msg"].ToString();
                MessageBox.Show("查询数据失败：" + strmsg);
                return;
            }
            // strErr is only shown here and does not stop parsing, because a reply that passed the
            // XML check is still used.
            if (strErr != "")
            {
                MessageBox.Show(strErr, "提示信息");
            }
            if (strRtn != null && strRtn.Trim() != "")
            {
                if (mode == "C")
                {
                    ItemData itemData = Km_SerializerHelper.Deserializer<ItemData>(strRtn);
                    for (int i = 0; i < itemData.Item.Count; i++)
                    {
                        DataRow dr = dtItem.NewRow();
                        dr["item_clsno"] = itemData.Item[i].item_clsno;
                        dr["item_clsname"] = itemData.Item[i].item_clsname;
                        dr["Parentid"] = itemData.Item[i].ParentId;
                        dtItem.Rows.Add(dr);
                    }
                }
                else
                {
                    SupData supData = Km_SerializerHelper.Deserializer<SupData>(strRtn);
                    for (int i = 0; i < supData.Item.Count; i++)
                    {
                        DataRow dr = dtItem.NewRow();
                        dr["supcust_no"] = supData.Item[i].supcust_no;
                        dr["sup_name"] = supData.Item[i].sup_name;
                        dr["sup_addr"] = supData.Item[i].sup_addr;
                        dr["sup_tel"] = supData.Item[i].sup_tel;
                        dr["sup_fax"] = supData.Item[i].sup_fax;
                        dtItem.Rows.Add(dr);
                    }
                }
            }
        }
        /// <summary>
        /// 采用接口数据源时初始化列
        /// </summary>
        /// <param name="mode"></param>
        public void InitDgv(string mode)
        {
            // Grid columns are appended, never cleared, so this is meant to run once per form.
            dtItem = new DataTable();
            dtItem.Columns.Add("choose");
            // Check values are the strings "1" and "0", matching the untyped "choose" DataTable
            // column and the "1" test in btnOK_Click.
            DataGridViewCheckBoxColumn c = new DataGridViewCheckBoxColumn()
            {
                HeaderText = "选择",
                Name = "choose",
                DataPropertyName = "choose",
                FalseValue = "0",
                TrueValue = "1",
                Width = 55
            };
            dgv_data.Columns.Add(c);

            if (mode == "C")
            {
                AddDGVC(dtItem, "item_clsno", "商品类别", 150, true);
                AddDGVC(dtItem, "item_clsname", "类别名称", 230, true);
                // Parentid is kept in the table but hidden (at the grid's minimum width: a width below 5 throws).
                AddDGVC(dtItem, "Parentid", "", 5, false);
            }
            else if (mode == "S")
            {
                AddDGVC(dtItem, "supcust_no", "供应商编码", 150, true);
                AddDGVC(dtItem, "sup_name", "名称", 230, true);
                AddDGVC(dtItem, "sup_addr", "地址", 150, true);
                AddDGVC(dtItem, "sup_tel", "电话", 150, true);
                AddDGVC(dtItem, "sup_fax", "传真", 150, true);
            }
            else if (mode == "D")
            {
                AddDGVC(dtItem, "dept_no", "部门编码", 150, true);
                AddDGVC(dtItem, "dept_name", "部门名称", 230, true);
            }
           
        }
        /// <summary>
        /// 添加列
        /// </summary>
        /// <param name="colname"></param>
        /// <param name="headTxt"></param>
        /// <param name="width"></param>
        /// <param name="visible"></param>
        private void AddDGVC(DataTable dt, string colName, string headTxt, int width = 0, bool visible = true)
        {
            // Each call adds a DataTable column and a grid column with the same name, so the data
            // and the grid columns stay paired and in order.
            dt.Columns.Add(colName);
            DataGridViewTextBoxColumn c = new DataGridViewTextBoxColumn()
            {
                DataPropertyName = colName,
                HeaderText = headTxt,
                Width = width,
                Visible = visible
            };
            dgv_data.Columns.Add(c);
        }
        /// <summary>
        /// Clears the current rows and reloads suppliers with the new isfresh value. Because the
        /// checkbox is visible only for XLS supplier lists, GetBSData builds the XLS URL here.
        /// </summary>
        private void cbx_freshsup_CheckedChanged(object sender, EventArgs e)
        {
            if (dtItem.Rows.Count>0)
            {
                dtItem.Rows.Clear();
            }
            if (cbx_freshsup.Checked)
            {
                isfresh = "1";
            }
            else
            {
                isfresh = "";
            }
            GetBSData("S");
        }

        #endregion

    }
}
