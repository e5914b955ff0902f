/*
 * Shows a modal picker in which a tree of categories and brands filters a grid of items, then
 * hands back the item codes of the rows the user selected. Load builds the tree and binds the full
 * item table. Selecting a tree node rebinds the grid to either that same table or a filtered copy
 * of it. OK copies the item_no of each selected row into items and sets DialogResult to Yes, while
 * Cancel sets No. The item table comes from the constructor or, if none was given, is fetched with
 * mode "C52" on load.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Web;
using System.Data;

namespace veltaren
{
    public partial class Km_ChooseItemForm : Form
    {
        /// <summary>
        /// Full item table that every filter works from; it is queried on load only while still
        /// null, so a table passed to the constructor skips that query.
        /// </summary>
        private DataTable dtItem = null;

        /// <summary>
        /// Filled only by OK, so it stays null after Cancel and is an empty list when no row is
        /// selected.
        /// </summary>
        public List<String> items;
        public Km_ChooseItemForm()
        {
            InitializeComponent();
        }

        public Km_ChooseItemForm(DataTable dtSource) : this()
        {
            dtItem = dtSource;
        }

        private void KM_ChooseItemForm_Load(object sender, EventArgs e)
        {
            OpenIni();

        }

        /// <summary>
        /// 载入
        /// </summary>
        private void OpenIni()
        {
            tvChoose.Nodes.Clear();
            TreeNode node = new TreeNode() { Name = "00", Text = "类别-品牌" };
            
            tvChoose.Nodes.Add(node);

            TreeNode clsNode = new TreeNode() { Name = "cc", Text = "类别" };
            string msg = "";
            DataTable dt = Km_BalanceDao.GetItemInfoByMode("C53", Km_BalanceParm.Branch, "", "", ref msg);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                TreeNode subNode = new TreeNode();
                subNode.Name = dt.Rows[i]["item_clsno"].ToString().Trim();
                subNode.Text = "[" + subNode.Name + "]" + dt.Rows[i]["item_clsname"].ToString().Trim();
                clsNode.Nodes.Add(subNode);
            }
            node.Nodes.Add(clsNode);

            TreeNode brNode = new TreeNode() { Name = "pp", Text = "品牌" };
            DataTable dt1 = Km_BalanceDao.GetItemInfoByMode("C54", Km_BalanceParm.Branch, "", "", ref msg);
            for (int i = 0; i < dt1.Rows.Count; i++)
            {
                TreeNode subNode = new TreeNode();
                // Brand rows are read through the same item_clsno and item_clsname columns as
                // categories, and these node names are later matched against item_brand.
                subNode.Name = dt1.Rows[i]["item_clsno"].ToString().Trim();
                subNode.Text = "[" + subNode.Name + "]" + dt1.Rows[i]["item_clsname"].ToString().Trim();
                brNode.Nodes.Add(subNode);
            }
            node.Nodes.Add(brNode);
            // Must be loaded before the root is selected below, because that selection raises
            // AfterSelect, which clones and filters dtItem.
            if (dtItem == null) dtItem = Km_BalanceDao.GetItemInfoByMode("C52", Km_BalanceParm.Branch, "", "", ref msg);
            dgv_items.AutoGenerateColumns = false;
            dgv_items.DataSource = dtItem;
            tvChoose.Nodes[0].Expand();
            tvChoose.SelectedNode = node;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            items = new List<String>();
            foreach (DataGridViewRow dr in dgv_items.SelectedRows)
            {
                string str =dr.Cells["item_no"].Value.ToString().Trim();
                items.Add(str);
            }    
           
            // Setting DialogResult on a form shown as a dialog closes it; callers check for Yes
            // before reading items.
            DialogResult = System.Windows.Forms.DialogResult.Yes;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.No;
        }

        private void tvChoose_AfterSelect(object sender, TreeViewEventArgs e)
        {
            TreeNode node = tvChoose.SelectedNode;
            // An empty clone keeps the schema, so a filter with no matches shows an empty grid
            // with its columns intact instead of the previous rows.
            DataTable dt = dtItem.Clone(); 
            if (node == null) return;
            // Quotes are doubled so that a code containing ' stays inside the string literal of
            // the Select expression.
            string no = node.Name.Replace("'", "''");
            // The root and the two group nodes all show every item.
            if (node.Level == 0)
            {
                dt= dtItem;
                dgv_items.DataSource = dt;
                return;
            }
            else if (node.Level == 1)
            {
                dt = dtItem;
                dgv_items.DataSource = dt;
                return;
            }
            string par = node.Parent.Name;
            if (par == "cc")
            {
                // Prefix match: choosing category 01 also lists items whose category is 0101 or
                // 0102.
                DataRow[] drs = dtItem.Select("item_clsno like '" + no + "%'");
                if (drs.Length > 0) dt = drs.CopyToDataTable();
                dgv_items.DataSource = dt;


            }
            else if (par == "pp")
            {
                // Brands match exactly, so brand 01 does not include 0101.
                DataRow[] drs = dtItem.Select("item_brand = '" + no + "'");
                if (drs.Length > 0) dt = drs.CopyToDataTable();
                dgv_items.DataSource = dt;
            }
        }
    }
}
