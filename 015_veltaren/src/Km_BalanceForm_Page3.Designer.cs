namespace veltaren
{
    partial class Km_BalanceForm_Page3
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.dgv_set = new System.Windows.Forms.DataGridView();
            this.item_code = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.item_name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.item_type = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.output_yesno = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.output_order = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.output_len = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.default_value = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.output_radix_point = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.output_dec_place = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.split_char = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.fill_char = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.align_mode = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.other1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.other2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.other3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.com_branch = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnDefault = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_set)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgv_set
            // 
            this.dgv_set.AllowUserToAddRows = false;
            this.dgv_set.BackgroundColor = System.Drawing.Color.White;
            this.dgv_set.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgv_set.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_set.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.item_code,
            this.item_name,
            this.item_type,
            this.output_yesno,
            this.output_order,
            this.output_len,
            this.default_value,
            this.output_radix_point,
            this.output_dec_place,
            this.split_char,
            this.fill_char,
            this.align_mode,
            this.other1,
            this.other2,
            this.other3,
            this.com_branch});
            this.dgv_set.Location = new System.Drawing.Point(4, 10);
            this.dgv_set.Name = "dgv_set";
            this.dgv_set.RowHeadersVisible = false;
            this.dgv_set.RowTemplate.Height = 23;
            this.dgv_set.Size = new System.Drawing.Size(777, 505);
            this.dgv_set.TabIndex = 0;
            // 
            // item_code
            // 
            this.item_code.HeaderText = "项目代码";
            this.item_code.Name = "item_code";
            this.item_code.Width = 80;
            // 
            // item_name
            // 
            this.item_name.HeaderText = "项目名称";
            this.item_name.Name = "item_name";
            // 
            // item_type
            // 
            this.item_type.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            this.item_type.HeaderText = "项目类型";
            this.item_type.Name = "item_type";
            this.item_type.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.item_type.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.item_type.Width = 80;
            // 
            // output_yesno
            // 
            this.output_yesno.FalseValue = "0";
            this.output_yesno.HeaderText = "是否输出";
            this.output_yesno.IndeterminateValue = "1";
            this.output_yesno.Name = "output_yesno";
            this.output_yesno.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.output_yesno.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.output_yesno.TrueValue = "1";
            this.output_yesno.Width = 80;
            // 
            // output_order
            // 
            this.output_order.HeaderText = "输出序号";
            this.output_order.Name = "output_order";
            this.output_order.Width = 80;
            // 
            // output_len
            // 
            this.output_len.HeaderText = "输出宽度";
            this.output_len.Name = "output_len";
            this.output_len.Width = 80;
            // 
            // default_value
            // 
            this.default_value.HeaderText = "缺省值";
            this.default_value.Name = "default_value";
            this.default_value.Width = 70;
            // 
            // output_radix_point
            // 
            this.output_radix_point.FalseValue = "0";
            this.output_radix_point.HeaderText = "输出小数点";
            this.output_radix_point.IndeterminateValue = "0";
            this.output_radix_point.Name = "output_radix_point";
            this.output_radix_point.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.output_radix_point.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.output_radix_point.TrueValue = "1";
            this.output_radix_point.Width = 90;
            // 
            // output_dec_place
            // 
            this.output_dec_place.HeaderText = "输出小数位";
            this.output_dec_place.Name = "output_dec_place";
            this.output_dec_place.Width = 90;
            // 
            // split_char
            // 
            this.split_char.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.Nothing;
            this.split_char.HeaderText = "列分隔符";
            this.split_char.Name = "split_char";
            this.split_char.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.split_char.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.split_char.Width = 80;
            // 
            // fill_char
            // 
            this.fill_char.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.Nothing;
            this.fill_char.HeaderText = "列空填充符";
            this.fill_char.Name = "fill_char";
            this.fill_char.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.fill_char.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.fill_char.Width = 90;
            // 
            // align_mode
            // 
            this.align_mode.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            this.align_mode.HeaderText = "对齐方式";
            this.align_mode.Name = "align_mode";
            this.align_mode.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.align_mode.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.align_mode.Width = 80;
            // 
            // other1
            // 
            this.other1.HeaderText = "其它1";
            this.other1.Name = "other1";
            this.other1.Width = 70;
            // 
            // other2
            // 
            this.other2.HeaderText = "其它2";
            this.other2.Name = "other2";
            this.other2.Width = 70;
            // 
            // other3
            // 
            this.other3.HeaderText = "其它3";
            this.other3.Name = "other3";
            this.other3.Width = 70;
            // 
            // com_branch
            // 
            this.com_branch.HeaderText = "门店";
            this.com_branch.Name = "com_branch";
            this.com_branch.Width = 60;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.dgv_set);
            this.groupBox1.Location = new System.Drawing.Point(6, -3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(784, 523);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            // 
            // btnDefault
            // 
            this.btnDefault.Location = new System.Drawing.Point(386, 13);
            this.btnDefault.Name = "btnDefault";
            this.btnDefault.Size = new System.Drawing.Size(75, 34);
            this.btnDefault.TabIndex = 2;
            this.btnDefault.Text = "恢复缺省值";
            this.btnDefault.UseVisualStyleBackColor = true;
            this.btnDefault.Click += new System.EventHandler(this.btnDefault_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(298, 13);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 34);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "保存设置";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnSave);
            this.groupBox2.Controls.Add(this.btnDefault);
            this.groupBox2.Location = new System.Drawing.Point(5, 523);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(785, 53);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            // 
            // Km_BalanceForm_Page3
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(805, 588);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "Km_BalanceForm_Page3";
            this.Load += new System.EventHandler(this.Km_BalanceForm_Page3_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_set)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView dgv_set;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnDefault;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.DataGridViewTextBoxColumn item_code;
        private System.Windows.Forms.DataGridViewTextBoxColumn item_name;
        private System.Windows.Forms.DataGridViewComboBoxColumn item_type;
        private System.Windows.Forms.DataGridViewCheckBoxColumn output_yesno;
        private System.Windows.Forms.DataGridViewTextBoxColumn output_order;
        private System.Windows.Forms.DataGridViewTextBoxColumn output_len;
        private System.Windows.Forms.DataGridViewTextBoxColumn default_value;
        private System.Windows.Forms.DataGridViewCheckBoxColumn output_radix_point;
        private System.Windows.Forms.DataGridViewTextBoxColumn output_dec_place;
        private System.Windows.Forms.DataGridViewComboBoxColumn split_char;
        private System.Windows.Forms.DataGridViewComboBoxColumn fill_char;
        private System.Windows.Forms.DataGridViewComboBoxColumn align_mode;
        private System.Windows.Forms.DataGridViewTextBoxColumn other1;
        private System.Windows.Forms.DataGridViewTextBoxColumn other2;
        private System.Windows.Forms.DataGridViewTextBoxColumn other3;
        private System.Windows.Forms.DataGridViewTextBoxColumn com_branch;
        private System.Windows.Forms.GroupBox groupBox2;
    }
}
