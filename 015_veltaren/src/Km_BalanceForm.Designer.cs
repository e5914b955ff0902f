namespace veltaren
{
    partial class Km_BalanceForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Km_BalanceForm));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cms_close = new System.Windows.Forms.ToolStripMenuItem();
            this.txtBranchno = new System.Windows.Forms.Label();
            this.lb_ApiAddress = new System.Windows.Forms.Label();
            this.tabControl1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(811, 614);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.Color.White;
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(803, 588);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "生鲜商品";
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.Color.White;
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(799, 559);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "传秤设置";
            // 
            // tabPage3
            // 
            this.tabPage3.BackColor = System.Drawing.Color.White;
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(799, 559);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "自定义选项";
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "notifyIcon1";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.DoubleClick += new System.EventHandler(this.notifyIcon1_DoubleClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cms_close});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(101, 26);
            // 
            // cms_close
            // 
            this.cms_close.Name = "cms_close";
            this.cms_close.Size = new System.Drawing.Size(100, 22);
            this.cms_close.Text = "退出";
            this.cms_close.Click += new System.EventHandler(this.cms_close_Click);
            // 
            // txtBranchno
            // 
            this.txtBranchno.AutoSize = true;
            this.txtBranchno.Font = new System.Drawing.Font("宋体", 9.5F);
            this.txtBranchno.ForeColor = System.Drawing.Color.Blue;
            this.txtBranchno.Location = new System.Drawing.Point(199, 5);
            this.txtBranchno.Name = "txtBranchno";
            this.txtBranchno.Size = new System.Drawing.Size(66, 13);
            this.txtBranchno.TabIndex = 1;
            this.txtBranchno.Text = "当前机构:";
            // 
            // lb_ApiAddress
            // 
            this.lb_ApiAddress.AutoSize = true;
            this.lb_ApiAddress.ForeColor = System.Drawing.Color.Blue;
            this.lb_ApiAddress.Location = new System.Drawing.Point(326, 5);
            this.lb_ApiAddress.Name = "lb_ApiAddress";
            this.lb_ApiAddress.Size = new System.Drawing.Size(239, 12);
            this.lb_ApiAddress.TabIndex = 2;
            this.lb_ApiAddress.Text = "局域网[http://127.0.0.1:1014]服务已开启";
            // 
            // Km_BalanceForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(811, 614);
            this.Controls.Add(this.lb_ApiAddress);
            this.Controls.Add(this.txtBranchno);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "Km_BalanceForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "科脉传秤工具(C)";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Km_BalanceForm_FormClosing);
            this.Load += new System.EventHandler(this.FrmBalanceMain_Load);
            this.SizeChanged += new System.EventHandler(this.Km_BalanceForm_SizeChanged);
            this.tabControl1.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.Label txtBranchno;
        private System.Windows.Forms.Label lb_ApiAddress;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem cms_close;
    }
}
