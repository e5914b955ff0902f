/*
 * Shows the network scales set up for each balance type in a checkbox grid, lets the user pick
 * which ones to send to, and then writes the choices back one type at a time. Load runs OpenInit
 * while the form is hidden, and OpenInit may close it at once with Yes or No; otherwise the form
 * appears. OpenInit and SaveBalanceAndIp both drive the shared static Km_Balance_Factory.balance.
 * Before each use they clear it and call GetInstance for one type. SaveBalanceAndIp reads the grid
 * through GetDgvToTable, so the grid column names also serve as the table column names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace veltaren
{
    public class Km_ChooseIPForm : Form
    {
        /// <summary>
        /// Snapshot of the grid as string columns, filled by SaveBalanceAndIp when OK is pressed.
        /// It stays null if the user cancels or if Load closes the form.
        /// </summary>
        public DataTable dt;
        /// <summary>
        /// Path of balance.ini under Km_BalanceParm.FileDir, read by OpenInit for the ChooseIpMode
        /// switch.
        /// </summary>
        public string IniFile = Km_BalanceParm.FileDir + "\\balance.ini";

        private IContainer components = null;
        private Button btn_ok;
        private Button btn_cancel;
        private DataGridView dgv_ip;
        private GroupBox groupBox1;
        private DataGridViewCheckBoxColumn c_flag;
        private DataGridViewTextBoxColumn call_ip;
        private DataGridViewTextBoxColumn memo;
        private DataGridViewTextBoxColumn cls_no;
        private DataGridViewTextBoxColumn c_type;
        private DataGridViewTextBoxColumn cls_len;
        private DataGridViewTextBoxColumn call_com;
        private DataGridViewTextBoxColumn c_name;
        private DataGridViewTextBoxColumn sup_no;
        private DataGridViewTextBoxColumn dept_no;

        public Km_ChooseIPForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The form is built with Opacity 0, so it stays unseen while OpenInit fills the grid.
        /// Setting DialogResult here closes a modally shown form before it appears: Yes when there
        /// is nothing to choose or choosing is switched off, No when a balance type could not
        /// supply its list. Only when OpenInit returns 0 does the form become visible and topmost.
        /// </summary>
        private void Km_ChooseIPForm_Load(object sender, EventArgs e)
        {
            this.Visible = false;
            int iRes = this.OpenInit();
            if (iRes == 1)
            {
                this.DialogResult = DialogResult.Yes;
                return;
            }
            else if (iRes == -1)
            {
                this.DialogResult = DialogResult.No;
                return;
            }
            this.Visible = true;
            this.Opacity = 1;
            this.TopMost = true;

        }

        /// <summary>
        /// Returns -1 if any balance type yields a null IP list, 1 if the dialog should be skipped,
        /// and 0 if the user must choose. For each entry of Km_BalanceParm.ListBalanceType it
        /// resets the factory's static balance, builds the instance for that key and adds one grid
        /// row per IPModle. A balance that reports ShowIniFile has none of its entries listed.
        /// </summary>
        public int OpenInit()
        {

            List<IPModle> listIpModle;


            int li_id;
            int li_row;
            string ls_balance = "";

            //配置文件IP地址配置
            for (li_id = 0; li_id < Km_BalanceParm.ListBalanceType.Count; li_id++)
            {
                // Cleared first so that GetInstance builds a fresh instance for this key instead
                // of leaving the previous type's instance in place.
                veltaren.TelvaTo.Km_Balance_Factory.balance = null;
                ls_balance = Km_BalanceParm.ListBalanceType[li_id].strKey;
                veltaren.TelvaTo.Km_Balance_Factory.GetInstance(ls_balance, null);
                listIpModle = veltaren.TelvaTo.Km_Balance_Factory.balance.GetIpByIniFile();
                if (listIpModle == null)
                {
                    return -1;
                }
                // Types flagged ShowIniFile are left out of the grid; SaveBalanceAndIp skips them
                // in the same way.
                if (veltaren.TelvaTo.Km_Balance_Factory.balance.ShowIniFile)
                {
                    
                    continue;
                }
                
                foreach (IPModle irIPModle in listIpModle)
                {
                    // Rows.Add returns the new row's index, which is used to fill its cells by
                    // column name. These names must match the column names set in
                    // InitializeComponent.
                    li_row = dgv_ip.Rows.Add();
                    dgv_ip.Rows[li_row].Cells["c_flag"].Value = irIPModle.IsChoose;
                    dgv_ip.Rows[li_row].Cells["c_name"].Value = irIPModle.BalanceName;
                    dgv_ip.Rows[li_row].Cells["c_type"].Value = irIPModle.BalanceType;
                    dgv_ip.Rows[li_row].Cells["call_ip"].Value = irIPModle.IPAddress;
                    dgv_ip.Rows[li_row].Cells["call_com"].Value = irIPModle.Port;
                    dgv_ip.Rows[li_row].Cells["cls_no"].Value = irIPModle.ClassNo;
                    dgv_ip.Rows[li_row].Cells["sup_no"].Value = irIPModle.SupNo;
                    dgv_ip.Rows[li_row].Cells["memo"].Value = irIPModle.Memo;
                    dgv_ip.Rows[li_row].Cells["dept_no"].Value = irIPModle.DeptNo;
                    dgv_ip.Rows[li_row].Cells["cls_len"].Value = irIPModle.Cls_Len;
                    // For the type keys in this fixed list, the port cell of this row is locked
                    // and greyed out.
                    if (ls_balance == "0202:顶尖PS-15E" ||
                        ls_balance == "0403:大华联网称" ||
                        ls_balance == "0503:石田AC-4000" ||
                        ls_balance == "0504:石田BC-4000" ||
                        ls_balance == "0701:迪宝K系列电子秤" ||
                        ls_balance == "0901:数衡BCS-100" ||
                        ls_balance == "2001:佰伦斯条码秤" ||
                        ls_balance == "0307:寺岗SM-100/SM-80直接传秤"||
                        ls_balance == "0702:迪宝L系列电子秤"||
                        ls_balance == "0801:碧彩(BCII)"||
                        ls_balance == "0804:碧彩(SCII800)" ||
                        ls_balance == "1202:凯士(CAS CL3000)(DH)" ||
                        ls_balance == "1501:寺岗SM-110直接传秤"||
                        ls_balance == "2001:佰伦斯条码秤V1"||
                        ls_balance == "2002:佰伦斯条码秤V2"
                        )
                    {
                        dgv_ip.Rows[li_row].Cells["call_com"].ReadOnly = true;
                        dgv_ip.Rows[li_row].Cells["call_com"].Style.BackColor = Color.LightGray;
                    }
                    else if (ls_balance.Substring(0, 4) == "0309")
                    {
                        dgv_ip.Columns["call_com"].HeaderText = "类型";
                    }
                    else { dgv_ip.Rows[li_row].Cells["call_com"].ReadOnly = false; dgv_ip.Rows[li_row].Cells["call_com"].Style.BackColor = Color.White; }
                }
            }
            // With no rows (no types, all types flagged ShowIniFile, or all lists empty) there is
            // nothing to choose, and returning 1 lets the caller go on.
            if (dgv_ip.Rows.Count <= 0)
            {
                return 1;
            }
            else
            {
                Km_IniFile form_Inifile = new Km_IniFile(IniFile);
                // ChooseIpMode in section app_env defaults to 1. A value of 0 skips the dialog,
                // and because SaveBalanceAndIp then never runs, the stored IP settings stay as
                // they were.
                if (form_Inifile.ReadString("app_env", "ChooseIpMode", "1") == "0")
                {
                    return 1;
                }
                return 0;
            }
   
        }

        private void btn_ok_Click(object sender, EventArgs e)
        {
            // Saving runs before DialogResult is set, so the selection is written before the form
            // closes.
            SaveBalanceAndIp();
            DialogResult = DialogResult.Yes;           
        }

        private void btn_cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.No;  
        }

        /// <summary>
        /// Groups the grid rows by c_type and handles each type in the order it first appears. For
        /// each type it gathers all rows with a non-blank IP into IPModle objects and passes them
        /// to that type's SetIpToIniFile. Example: with rows typed A, A, B, type A is handled at
        /// row 0 with both A rows fetched by dt.Select, row 1 is skipped as the same type, and B is
        /// handled at row 2.
        /// </summary>
        private void SaveBalanceAndIp()
        {
            //保存ip
            int li_id;
            string ls_balance;
            List<IPModle> listIpModle;
            IPModle irIPModle;

            ls_balance = "";
            // Working from a DataTable copy lets dt.Select gather every row of one type, wherever
            // it sits in the grid.
            dt = GetDgvToTable(dgv_ip);
            if (dt.Rows.Count <= 0)
            {
                return;
            }
            dt.DefaultView.Sort = "c_type asc";
            for (li_id = 0; li_id < dgv_ip.RowCount; li_id++)
            {
                if (dgv_ip.Rows[li_id].Cells["c_type"] != null)
                {
                    // Only a repeat of the type just handled is skipped; the first row always
                    // passes because ls_balance starts empty.
                    if (dgv_ip.Rows[li_id].Cells["c_type"].Value.ToString() == ls_balance && ls_balance != "")
                    {
                        continue;
                    }
                    ls_balance = dgv_ip.Rows[li_id].Cells["c_type"].Value.ToString().Trim();
                    DataRow[] arrDr = dt.Select("c_type='" + ls_balance + "'");   //根据 c_type  查询不同类型的电子称行数组集
                    if (arrDr.Length == 0)
                    {
                        continue;
                    }

                    veltaren.TelvaTo.Km_Balance_Factory.balance = null;
                    veltaren.TelvaTo.Km_Balance_Factory.GetInstance(ls_balance, null);
                    // If no instance can be built for a type, saving stops here and types later in
                    // the grid are not written. btn_ok_Click still returns Yes in that case.
                    if (veltaren.TelvaTo.Km_Balance_Factory.balance == null)
                    {
                        return;
                    }
                    if (veltaren.TelvaTo.Km_Balance_Factory.balance.ShowIniFile)
                    {
                        continue;
                    }
                    listIpModle = new List<IPModle>();
                    for (int j = 0; j < arrDr.Length; j++)
                    {
                        irIPModle = new IPModle();
                        if (arrDr[j]["call_ip"].ToString() == null)
                        {
                            irIPModle.IPAddress = "";
                        }
                        else
                        {
                            irIPModle.IPAddress = arrDr[j]["call_ip"].ToString().Trim();
                        }
                        // Rows with a blank IP are left out of the list handed to SetIpToIniFile.
                        if (irIPModle.IPAddress != "")
                        {
                            irIPModle.BalanceType = ls_balance;
                            if (arrDr[j]["c_flag"] == null)
                            {
                                irIPModle.IsChoose = "0";
                            }
                            else
                            {
                                // The checkbox column maps checked to "1" and unchecked to "0", so
                                // this field carries one of those strings.
                                irIPModle.IsChoose = arrDr[j]["c_flag"].ToString().Trim();
                            }
                            if (arrDr[j]["c_name"] == null)
                            {
                                irIPModle.BalanceName = "";
                            }
                            else
                            {
                                irIPModle.BalanceName = arrDr[j]["c_name"].ToString().Trim();
                            }
                            if (arrDr[j]["call_com"] == null)
                            {
                                irIPModle.Port = "";
                            }
                            else
                            {
                                irIPModle.Port = arrDr[j]["call_com"].ToString().Trim();
                            }
                            if (arrDr[j]["cls_no"] == null)
                            {
                                irIPModle.ClassNo = "";
                            }
                            else
                            {
                                irIPModle.ClassNo = arrDr[j]["cls_no"].ToString().Trim();
                            }
                            if (arrDr[j]["sup_no"] == null)
                            {
                                irIPModle.SupNo = "";
                            }
                            else
                            {
                                irIPModle.SupNo = arrDr[j]["sup_no"].ToString().Trim();
                            }
                            if (arrDr[j]["memo"] == null)
                            {
                                irIPModle.Memo = "";
                            }
                            else
                            {
                                irIPModle.Memo = arrDr[j]["memo"].ToString().Trim();
                            }
                            if (arrDr[j]["cls_len"] == null)
                            {
                                irIPModle.Cls_Len = "";
                            }
                            else
                            {
                                irIPModle.Cls_Len = arrDr[j]["cls_len"].ToString().Trim();
                            }
                            if (arrDr[j]["dept_no"] == null)
                            {
                                irIPModle.DeptNo = "";
                            }
                            else
                            {
                                irIPModle.DeptNo = arrDr[j]["dept_no"].ToString().Trim();
                            }

                            irIPModle.BalanceType = ls_balance;
                            listIpModle.Add(irIPModle);
                        }

                    }
                    veltaren.TelvaTo.Km_Balance_Factory.balance.SetIpToIniFile(listIpModle);
                }
            }
        }
        /// <summary>
        /// Copies a grid into a new DataTable with one column per grid column, named after that
        /// column's Name, and one row per grid row. Convert.ToString turns a null cell value into
        /// an empty string, so every cell holds a string. Because AllowUserToAddRows is off, there
        /// is no blank new-row entry to copy.
        /// </summary>
        public DataTable GetDgvToTable(DataGridView dgv)
        {
            DataTable dt = new DataTable();
            int columnCount = 0;

            //添加列
            for (int count = 0; count < dgv.Columns.Count; count++)
            {
                DataColumn dc = new DataColumn(dgv.Columns[count].Name.ToString());
                dt.Columns.Add(dc);
            }

            //添加行
            for (int countRow = 0; countRow < dgv.Rows.Count; countRow++)
            {
                DataRow dr = dt.NewRow();
                columnCount = 0;
                for (int countColumn = 0; countColumn < dgv.Columns.Count; countColumn++)
                {
                    dr[columnCount] = Convert.ToString(dgv.Rows[countRow].Cells[countColumn].Value);
                    columnCount++;
                }
                dt.Rows.Add(dr);
            }

            return dt;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the grid with ten columns. Each visible text column is read-only at column level;
        /// OpenInit may unlock call_com cells row by row. cls_len, c_name, sup_no and dept_no are
        /// hidden but still carry values that GetDgvToTable copies. Opacity starts at 0 so the form
        /// does not show before Km_ChooseIPForm_Load decides whether to close it.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle headerStyle = new DataGridViewCellStyle();
            this.dgv_ip = new DataGridView();
            this.btn_ok = new Button();
            this.btn_cancel = new Button();
            this.groupBox1 = new GroupBox();
            this.c_flag = new DataGridViewCheckBoxColumn();
            this.call_ip = new DataGridViewTextBoxColumn();
            this.memo = new DataGridViewTextBoxColumn();
            this.cls_no = new DataGridViewTextBoxColumn();
            this.c_type = new DataGridViewTextBoxColumn();
            this.cls_len = new DataGridViewTextBoxColumn();
            this.call_com = new DataGridViewTextBoxColumn();
            this.c_name = new DataGridViewTextBoxColumn();
            this.sup_no = new DataGridViewTextBoxColumn();
            this.dept_no = new DataGridViewTextBoxColumn();
            ((ISupportInitialize)(this.dgv_ip)).BeginInit();
            this.SuspendLayout();
            // 
            // dgv_ip
            // 
            this.dgv_ip.AllowUserToAddRows = false;
            this.dgv_ip.BackgroundColor = SystemColors.Window;
            this.dgv_ip.BorderStyle = BorderStyle.None;
            headerStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            headerStyle.BackColor = SystemColors.Control;
            headerStyle.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            headerStyle.ForeColor = SystemColors.WindowText;
            headerStyle.SelectionBackColor = SystemColors.Highlight;
            headerStyle.SelectionForeColor = SystemColors.HighlightText;
            headerStyle.WrapMode = DataGridViewTriState.True;
            this.dgv_ip.ColumnHeadersDefaultCellStyle = headerStyle;
            this.dgv_ip.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_ip.Columns.AddRange(new DataGridViewColumn[] {
                this.c_flag,
                this.call_ip,
                this.memo,
                this.cls_no,
                this.c_type,
                this.cls_len,
                this.call_com,
                this.c_name,
                this.sup_no,
                this.dept_no});
            this.dgv_ip.GridColor = SystemColors.ActiveBorder;
            this.dgv_ip.Location = new Point(10, 12);
            this.dgv_ip.Name = "dgv_ip";
            this.dgv_ip.RowHeadersVisible = false;
            this.dgv_ip.RowTemplate.Height = 23;
            this.dgv_ip.Size = new Size(646, 311);
            this.dgv_ip.TabIndex = 0;
            // 
            // btn_ok
            // 
            this.btn_ok.Location = new Point(129, 337);
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new Size(91, 34);
            this.btn_ok.TabIndex = 1;
            this.btn_ok.Text = "确 定";
            this.btn_ok.UseVisualStyleBackColor = true;
            this.btn_ok.Click += new EventHandler(this.btn_ok_Click);
            // 
            // btn_cancel
            // 
            this.btn_cancel.Location = new Point(390, 337);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new Size(83, 34);
            this.btn_cancel.TabIndex = 2;
            this.btn_cancel.Text = "取 消";
            this.btn_cancel.UseVisualStyleBackColor = true;
            this.btn_cancel.Click += new EventHandler(this.btn_cancel_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new Point(9, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(649, 327);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            // 
            // c_flag
            // 
            this.c_flag.FalseValue = "0";
            this.c_flag.HeaderText = "选择";
            this.c_flag.IndeterminateValue = "0";
            this.c_flag.Name = "c_flag";
            this.c_flag.Resizable = DataGridViewTriState.True;
            this.c_flag.SortMode = DataGridViewColumnSortMode.Automatic;
            this.c_flag.TrueValue = "1";
            this.c_flag.Width = 60;
            // 
            // call_ip
            // 
            this.call_ip.HeaderText = "IP地址";
            this.call_ip.Name = "call_ip";
            this.call_ip.ReadOnly = true;
            // 
            // memo
            // 
            this.memo.HeaderText = "备注";
            this.memo.Name = "memo";
            this.memo.ReadOnly = true;
            // 
            // cls_no
            // 
            this.cls_no.HeaderText = "商品类别(双击选择)";
            this.cls_no.Name = "cls_no";
            this.cls_no.ReadOnly = true;
            this.cls_no.Width = 140;
            // 
            // c_type
            // 
            this.c_type.HeaderText = "称类型";
            this.c_type.Name = "c_type";
            this.c_type.ReadOnly = true;
            this.c_type.Width = 160;
            // 
            // cls_len
            // 
            this.cls_len.HeaderText = "类别长度";
            this.cls_len.Name = "cls_len";
            this.cls_len.Visible = false;
            // 
            // call_com
            // 
            this.call_com.HeaderText = "端口号";
            this.call_com.Name = "call_com";
            this.call_com.ReadOnly = true;
            this.call_com.Width = 85;
            // 
            // c_name
            // 
            this.c_name.HeaderText = "称号";
            this.c_name.Name = "c_name";
            this.c_name.ReadOnly = true;
            this.c_name.Visible = false;
            // 
            // sup_no
            // 
            this.sup_no.HeaderText = "供应商(双击选择)";
            this.sup_no.Name = "sup_no";
            this.sup_no.ReadOnly = true;
            this.sup_no.Visible = false;
            // 
            // dept_no
            // 
            this.dept_no.HeaderText = "部门(双击选择)";
            this.dept_no.Name = "dept_no";
            this.dept_no.ReadOnly = true;
            this.dept_no.Visible = false;
            // 
            // Km_ChooseIPForm
            // 
            this.BackColor = Color.White;
            this.ClientSize = new Size(661, 384);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.btn_ok);
            this.Controls.Add(this.dgv_ip);
            this.Controls.Add(this.groupBox1);
            this.Name = "Km_ChooseIPForm";
            this.Opacity = 0D;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "选择需要传的秤";
            this.Load += new EventHandler(this.Km_ChooseIPForm_Load);
            ((ISupportInitialize)(this.dgv_ip)).EndInit();
            this.ResumeLayout(false);
        }

    }
}
