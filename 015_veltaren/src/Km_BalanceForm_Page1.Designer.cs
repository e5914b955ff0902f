namespace veltaren
{
    partial class Km_BalanceForm_Page1
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Km_BalanceForm_Page1));
            this.dgv_item = new System.Windows.Forms.DataGridView();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cBoxNew = new System.Windows.Forms.CheckBox();
            this.btnClass = new System.Windows.Forms.Button();
            this.btnSup = new System.Windows.Forms.Button();
            this.tBoxClassName = new System.Windows.Forms.TextBox();
            this.tBoxClassNo = new System.Windows.Forms.TextBox();
            this.lb_class = new System.Windows.Forms.Label();
            this.tBoxSupName = new System.Windows.Forms.TextBox();
            this.tBoxSupNo = new System.Windows.Forms.TextBox();
            this.lb_sup = new System.Windows.Forms.Label();
            this.btnAlterWCF = new System.Windows.Forms.Button();
            this.btnLook = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnScan = new System.Windows.Forms.Button();
            this.btnTranfer = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnInsert = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.timerTrans = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_item)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgv_item
            // 
            this.dgv_item.AllowUserToAddRows = false;
            this.dgv_item.BackgroundColor = System.Drawing.Color.White;
            this.dgv_item.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgv_item.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_item.Location = new System.Drawing.Point(6, 14);
            this.dgv_item.Name = "dgv_item";
            this.dgv_item.RowHeadersVisible = false;
            this.dgv_item.RowTemplate.Height = 23;
            this.dgv_item.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_item.Size = new System.Drawing.Size(773, 454);
            this.dgv_item.TabIndex = 0;
            this.dgv_item.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_item_CellContentClick);
            this.dgv_item.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_item_CellEndEdit);
            this.dgv_item.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgv_item_CellValidating);
            this.dgv_item.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_item_CellValueChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.Color.White;
            this.groupBox1.Controls.Add(this.cBoxNew);
            this.groupBox1.Controls.Add(this.btnClass);
            this.groupBox1.Controls.Add(this.btnSup);
            this.groupBox1.Controls.Add(this.tBoxClassName);
            this.groupBox1.Controls.Add(this.tBoxClassNo);
            this.groupBox1.Controls.Add(this.lb_class);
            this.groupBox1.Controls.Add(this.tBoxSupName);
            this.groupBox1.Controls.Add(this.tBoxSupNo);
            this.groupBox1.Controls.Add(this.lb_sup);
            this.groupBox1.Location = new System.Drawing.Point(5, -4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(783, 48);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            // 
            // cBoxNew
            // 
            this.cBoxNew.AutoSize = true;
            this.cBoxNew.Location = new System.Drawing.Point(622, 24);
            this.cBoxNew.Name = "cBoxNew";
            this.cBoxNew.Size = new System.Drawing.Size(132, 16);
            this.cBoxNew.TabIndex = 8;
            this.cBoxNew.Text = "传商品档案变化数据";
            this.cBoxNew.UseVisualStyleBackColor = true;
            this.cBoxNew.CheckedChanged += new System.EventHandler(this.cBoxNew_CheckedChanged);
            // 
            // btnClass
            // 
            this.btnClass.Image = ((System.Drawing.Image)(resources.GetObject("btnClass.Image")));
            this.btnClass.Location = new System.Drawing.Point(580, 19);
            this.btnClass.Name = "btnClass";
            this.btnClass.Size = new System.Drawing.Size(24, 23);
            this.btnClass.TabIndex = 7;
            this.btnClass.UseVisualStyleBackColor = true;
            this.btnClass.Click += new System.EventHandler(this.btnClass_Click);
            // 
            // btnSup
            // 
            this.btnSup.Image = ((System.Drawing.Image)(resources.GetObject("btnSup.Image")));
            this.btnSup.Location = new System.Drawing.Point(274, 18);
            this.btnSup.Name = "btnSup";
            this.btnSup.Size = new System.Drawing.Size(24, 23);
            this.btnSup.TabIndex = 6;
            this.btnSup.UseVisualStyleBackColor = true;
            this.btnSup.Click += new System.EventHandler(this.btnSup_Click);
            // 
            // tBoxClassName
            // 
            this.tBoxClassName.Location = new System.Drawing.Point(438, 20);
            this.tBoxClassName.Name = "tBoxClassName";
            this.tBoxClassName.Size = new System.Drawing.Size(141, 21);
            this.tBoxClassName.TabIndex = 5;
            // 
            // tBoxClassNo
            // 
            this.tBoxClassNo.Location = new System.Drawing.Point(366, 20);
            this.tBoxClassNo.Name = "tBoxClassNo";
            this.tBoxClassNo.Size = new System.Drawing.Size(69, 21);
            this.tBoxClassNo.TabIndex = 4;
            // 
            // lb_class
            // 
            this.lb_class.AutoSize = true;
            this.lb_class.Location = new System.Drawing.Point(325, 24);
            this.lb_class.Name = "lb_class";
            this.lb_class.Size = new System.Drawing.Size(35, 12);
            this.lb_class.TabIndex = 3;
            this.lb_class.Text = "类别:";
            // 
            // tBoxSupName
            // 
            this.tBoxSupName.Location = new System.Drawing.Point(131, 19);
            this.tBoxSupName.Name = "tBoxSupName";
            this.tBoxSupName.Size = new System.Drawing.Size(141, 21);
            this.tBoxSupName.TabIndex = 2;
            // 
            // tBoxSupNo
            // 
            this.tBoxSupNo.Location = new System.Drawing.Point(59, 19);
            this.tBoxSupNo.Name = "tBoxSupNo";
            this.tBoxSupNo.Size = new System.Drawing.Size(69, 21);
            this.tBoxSupNo.TabIndex = 1;
            // 
            // lb_sup
            // 
            this.lb_sup.AutoSize = true;
            this.lb_sup.Location = new System.Drawing.Point(6, 22);
            this.lb_sup.Name = "lb_sup";
            this.lb_sup.Size = new System.Drawing.Size(47, 12);
            this.lb_sup.TabIndex = 0;
            this.lb_sup.Text = "供应商:";
            // 
            // btnAlterWCF
            // 
            this.btnAlterWCF.Location = new System.Drawing.Point(681, 14);
            this.btnAlterWCF.Name = "btnAlterWCF";
            this.btnAlterWCF.Size = new System.Drawing.Size(86, 34);
            this.btnAlterWCF.TabIndex = 9;
            this.btnAlterWCF.Text = "配置后台地址";
            this.btnAlterWCF.UseVisualStyleBackColor = true;
            this.btnAlterWCF.Visible = false;
            this.btnAlterWCF.Click += new System.EventHandler(this.btnAlterWCF_Click);
            // 
            // btnLook
            // 
            this.btnLook.Location = new System.Drawing.Point(601, 14);
            this.btnLook.Name = "btnLook";
            this.btnLook.Size = new System.Drawing.Size(57, 34);
            this.btnLook.TabIndex = 17;
            this.btnLook.Text = "查看(&V)";
            this.btnLook.UseVisualStyleBackColor = true;
            this.btnLook.Click += new System.EventHandler(this.btnLook_Click);
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(536, 14);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(57, 34);
            this.btnExport.TabIndex = 16;
            this.btnExport.Text = "导出(&E)";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(184, 14);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(57, 34);
            this.btnAdd.TabIndex = 10;
            this.btnAdd.Text = "增加(&A)";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnScan
            // 
            this.btnScan.Location = new System.Drawing.Point(9, 14);
            this.btnScan.Name = "btnScan";
            this.btnScan.Size = new System.Drawing.Size(103, 34);
            this.btnScan.TabIndex = 8;
            this.btnScan.Text = "扫描生鲜商品(&Q)";
            this.btnScan.UseVisualStyleBackColor = true;
            this.btnScan.Click += new System.EventHandler(this.btnScan_Click);
            // 
            // btnTranfer
            // 
            this.btnTranfer.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnTranfer.Location = new System.Drawing.Point(666, 14);
            this.btnTranfer.Name = "btnTranfer";
            this.btnTranfer.Size = new System.Drawing.Size(72, 34);
            this.btnTranfer.TabIndex = 15;
            this.btnTranfer.Text = "传秤(&T)";
            this.btnTranfer.UseVisualStyleBackColor = true;
            this.btnTranfer.Click += new System.EventHandler(this.btnTranfer_Click);
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(120, 14);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(57, 34);
            this.btnClear.TabIndex = 9;
            this.btnClear.Text = "清除(&L)";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.Location = new System.Drawing.Point(469, 14);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(57, 34);
            this.btnPrint.TabIndex = 14;
            this.btnPrint.Text = "打印(&P)";
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(402, 14);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(57, 34);
            this.btnSave.TabIndex = 13;
            this.btnSave.Text = "保存(&S)";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(336, 14);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(57, 34);
            this.btnDelete.TabIndex = 12;
            this.btnDelete.Text = "删除(&D)";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnInsert
            // 
            this.btnInsert.Location = new System.Drawing.Point(248, 14);
            this.btnInsert.Name = "btnInsert";
            this.btnInsert.Size = new System.Drawing.Size(79, 34);
            this.btnInsert.TabIndex = 11;
            this.btnInsert.Text = "增加空行(&I)";
            this.btnInsert.UseVisualStyleBackColor = true;
            this.btnInsert.Click += new System.EventHandler(this.btnInsert_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.Color.White;
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.pictureBox1);
            this.groupBox2.Controls.Add(this.dgv_item);
            this.groupBox2.Location = new System.Drawing.Point(5, 41);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(783, 475);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.White;
            this.label1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.label1.Location = new System.Drawing.Point(263, 305);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(203, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "正在进行传秤，请耐心等待......";
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(297, 163);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(133, 157);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // groupBox3
            // 
            this.groupBox3.BackColor = System.Drawing.Color.White;
            this.groupBox3.Controls.Add(this.btnAlterWCF);
            this.groupBox3.Controls.Add(this.btnTranfer);
            this.groupBox3.Controls.Add(this.btnExport);
            this.groupBox3.Controls.Add(this.btnLook);
            this.groupBox3.Controls.Add(this.btnScan);
            this.groupBox3.Controls.Add(this.btnClear);
            this.groupBox3.Controls.Add(this.btnAdd);
            this.groupBox3.Controls.Add(this.btnPrint);
            this.groupBox3.Controls.Add(this.btnInsert);
            this.groupBox3.Controls.Add(this.btnSave);
            this.groupBox3.Controls.Add(this.btnDelete);
            this.groupBox3.Location = new System.Drawing.Point(5, 519);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(783, 53);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            // 
            // timerTrans
            // 
            this.timerTrans.Tick += new System.EventHandler(this.timerTrans_Tick);
            // 
            // Km_BalanceForm_Page1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(805, 588);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Km_BalanceForm_Page1";
            this.Load += new System.EventHandler(this.Km_BalanceForm_Page1_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_item)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        public System.Windows.Forms.DataGridView dgv_item;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnClass;
        private System.Windows.Forms.Button btnSup;
        private System.Windows.Forms.TextBox tBoxClassName;
        private System.Windows.Forms.TextBox tBoxClassNo;
        private System.Windows.Forms.Label lb_class;
        private System.Windows.Forms.TextBox tBoxSupName;
        private System.Windows.Forms.TextBox tBoxSupNo;
        private System.Windows.Forms.Label lb_sup;
        private System.Windows.Forms.Button btnLook;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Button btnTranfer;
        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnInsert;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Button btnScan;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button btnAlterWCF;
        private System.Windows.Forms.CheckBox cBoxNew;
        private System.Windows.Forms.Timer timerTrans;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox1;
    }
}
