namespace veltaren
{
    partial class Km_BalanceForm_Page2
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
            this.groupType = new System.Windows.Forms.GroupBox();
            this.clbType = new System.Windows.Forms.CheckedListBox();
            this.groupIp = new System.Windows.Forms.GroupBox();
            this.lbMemo = new System.Windows.Forms.Label();
            this.dgv_ip = new System.Windows.Forms.DataGridView();
            this.txtIpIni = new System.Windows.Forms.TextBox();
            this.lbOutFile = new System.Windows.Forms.Label();
            this.txtOutFile = new System.Windows.Forms.TextBox();
            this.btnSaveIp = new System.Windows.Forms.Button();
            this.groupOption = new System.Windows.Forms.GroupBox();
            this.flpOption = new System.Windows.Forms.FlowLayoutPanel();
            this.btnSave = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_ip)).BeginInit();
            this.groupType.SuspendLayout();
            this.groupIp.SuspendLayout();
            this.groupOption.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupType
            // 
            this.groupType.Controls.Add(this.clbType);
            this.groupType.Location = new System.Drawing.Point(8, 4);
            this.groupType.Name = "groupType";
            this.groupType.Size = new System.Drawing.Size(250, 300);
            this.groupType.Text = "条码秤类型(勾选需要传秤的类型)";
            // 
            // clbType
            // 
            this.clbType.CheckOnClick = true;
            this.clbType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.clbType.IntegralHeight = false;
            this.clbType.Name = "clbType";
            this.clbType.SelectedIndexChanged += new System.EventHandler(this.clbType_SelectedIndexChanged);
            // 
            // groupIp
            // 
            this.groupIp.Controls.Add(this.lbMemo);
            this.groupIp.Controls.Add(this.dgv_ip);
            this.groupIp.Controls.Add(this.txtIpIni);
            this.groupIp.Controls.Add(this.lbOutFile);
            this.groupIp.Controls.Add(this.txtOutFile);
            this.groupIp.Controls.Add(this.btnSaveIp);
            this.groupIp.Location = new System.Drawing.Point(264, 4);
            this.groupIp.Name = "groupIp";
            this.groupIp.Size = new System.Drawing.Size(520, 300);
            this.groupIp.Text = "秤IP设置";
            // 
            // lbMemo
            // 
            this.lbMemo.Location = new System.Drawing.Point(8, 18);
            this.lbMemo.Name = "lbMemo";
            this.lbMemo.Size = new System.Drawing.Size(504, 44);
            // 
            // dgv_ip
            // 
            this.dgv_ip.AllowUserToAddRows = true;
            this.dgv_ip.BackgroundColor = System.Drawing.Color.White;
            this.dgv_ip.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_ip.Location = new System.Drawing.Point(8, 64);
            this.dgv_ip.Name = "dgv_ip";
            this.dgv_ip.RowHeadersWidth = 24;
            this.dgv_ip.Size = new System.Drawing.Size(504, 170);
            // 
            // txtIpIni
            // 
            this.txtIpIni.Location = new System.Drawing.Point(8, 64);
            this.txtIpIni.Multiline = true;
            this.txtIpIni.Name = "txtIpIni";
            this.txtIpIni.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtIpIni.Size = new System.Drawing.Size(504, 170);
            this.txtIpIni.Visible = false;
            // 
            // lbOutFile
            // 
            this.lbOutFile.Location = new System.Drawing.Point(8, 242);
            this.lbOutFile.Name = "lbOutFile";
            this.lbOutFile.Size = new System.Drawing.Size(70, 20);
            this.lbOutFile.Text = "PLU文件:";
            // 
            // txtOutFile
            // 
            this.txtOutFile.Location = new System.Drawing.Point(80, 240);
            this.txtOutFile.Name = "txtOutFile";
            this.txtOutFile.Size = new System.Drawing.Size(320, 21);
            // 
            // btnSaveIp
            // 
            this.btnSaveIp.Location = new System.Drawing.Point(410, 238);
            this.btnSaveIp.Name = "btnSaveIp";
            this.btnSaveIp.Size = new System.Drawing.Size(100, 26);
            this.btnSaveIp.Text = "保存IP设置";
            this.btnSaveIp.Click += new System.EventHandler(this.btnSaveIp_Click);
            // 
            // groupOption
            // 
            this.groupOption.Controls.Add(this.flpOption);
            this.groupOption.Location = new System.Drawing.Point(8, 308);
            this.groupOption.Name = "groupOption";
            this.groupOption.Size = new System.Drawing.Size(776, 230);
            this.groupOption.Text = "传秤参数";
            // 
            // flpOption
            // 
            this.flpOption.AutoScroll = true;
            this.flpOption.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpOption.Name = "flpOption";
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(684, 544);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(100, 30);
            this.btnSave.Text = "保存";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // Km_BalanceForm_Page2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(800, 580);
            this.Controls.Add(this.groupType);
            this.Controls.Add(this.groupIp);
            this.Controls.Add(this.groupOption);
            this.Controls.Add(this.btnSave);
            this.Name = "Km_BalanceForm_Page2";
            this.Text = "传秤设置";
            this.Load += new System.EventHandler(this.Km_BalanceForm_Page2_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_ip)).EndInit();
            this.groupType.ResumeLayout(false);
            this.groupIp.ResumeLayout(false);
            this.groupIp.PerformLayout();
            this.groupOption.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox groupType;
        private System.Windows.Forms.CheckedListBox clbType;
        private System.Windows.Forms.GroupBox groupIp;
        private System.Windows.Forms.Label lbMemo;
        private System.Windows.Forms.DataGridView dgv_ip;
        private System.Windows.Forms.TextBox txtIpIni;
        private System.Windows.Forms.Label lbOutFile;
        private System.Windows.Forms.TextBox txtOutFile;
        private System.Windows.Forms.Button btnSaveIp;
        private System.Windows.Forms.GroupBox groupOption;
        private System.Windows.Forms.FlowLayoutPanel flpOption;
        private System.Windows.Forms.Button btnSave;
    }
}
