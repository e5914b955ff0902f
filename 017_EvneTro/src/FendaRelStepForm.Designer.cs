namespace EvneTro
{
    partial class FendaRelStepForm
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
        private void InitializeComponent()
        {
            this.lblCardType = new System.Windows.Forms.Label();
            this.cmbCardType = new System.Windows.Forms.ComboBox();
            this.lblCscSup = new System.Windows.Forms.Label();
            this.cmbCscSup = new System.Windows.Forms.ComboBox();
            this.lblCscCom = new System.Windows.Forms.Label();
            this.cmbCscCom = new System.Windows.Forms.ComboBox();
            this.lblSector = new System.Windows.Forms.Label();
            this.numSector = new System.Windows.Forms.NumericUpDown();
            this.lblCscSupCK = new System.Windows.Forms.Label();
            this.cmbCscSupCK = new System.Windows.Forms.ComboBox();
            this.lblCscComCK = new System.Windows.Forms.Label();
            this.cmbCscComCK = new System.Windows.Forms.ComboBox();
            this.lblHeader = new System.Windows.Forms.Label();
            this.txtHeader = new System.Windows.Forms.TextBox();
            this.lblFooter = new System.Windows.Forms.Label();
            this.txtFooter = new System.Windows.Forms.TextBox();
            this.lblRemovelen = new System.Windows.Forms.Label();
            this.txtRemovelen = new System.Windows.Forms.TextBox();
            this.btnTest = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.lblCardType.Location = new System.Drawing.Point(15, 18);
            this.lblCardType.Size = new System.Drawing.Size(90, 20);
            this.lblCardType.Text = "卡类型";
            this.cmbCardType.Location = new System.Drawing.Point(110, 15);
            this.cmbCardType.Size = new System.Drawing.Size(220, 22);
            this.cmbCardType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.lblCscSup.Location = new System.Drawing.Point(15, 48);
            this.lblCscSup.Size = new System.Drawing.Size(90, 20);
            this.lblCscSup.Text = "IC读卡器";
            this.cmbCscSup.Location = new System.Drawing.Point(110, 45);
            this.cmbCscSup.Size = new System.Drawing.Size(220, 22);
            this.cmbCscSup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.lblCscCom.Location = new System.Drawing.Point(15, 78);
            this.lblCscCom.Size = new System.Drawing.Size(90, 20);
            this.lblCscCom.Text = "IC端口";
            this.cmbCscCom.Location = new System.Drawing.Point(110, 75);
            this.cmbCscCom.Size = new System.Drawing.Size(220, 22);
            this.cmbCscCom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.lblSector.Location = new System.Drawing.Point(15, 108);
            this.lblSector.Size = new System.Drawing.Size(90, 20);
            this.lblSector.Text = "IC扇区";
            this.numSector.Location = new System.Drawing.Point(110, 105);
            this.numSector.Size = new System.Drawing.Size(220, 22);
            this.numSector.Maximum = new decimal(15);
            this.lblCscSupCK.Location = new System.Drawing.Point(15, 138);
            this.lblCscSupCK.Size = new System.Drawing.Size(90, 20);
            this.lblCscSupCK.Text = "磁卡读卡器";
            this.cmbCscSupCK.Location = new System.Drawing.Point(110, 135);
            this.cmbCscSupCK.Size = new System.Drawing.Size(220, 22);
            this.cmbCscSupCK.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.lblCscComCK.Location = new System.Drawing.Point(15, 168);
            this.lblCscComCK.Size = new System.Drawing.Size(90, 20);
            this.lblCscComCK.Text = "磁卡端口";
            this.cmbCscComCK.Location = new System.Drawing.Point(110, 165);
            this.cmbCscComCK.Size = new System.Drawing.Size(220, 22);
            this.cmbCscComCK.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.lblHeader.Location = new System.Drawing.Point(15, 198);
            this.lblHeader.Size = new System.Drawing.Size(90, 20);
            this.lblHeader.Text = "磁卡前缀";
            this.txtHeader.Location = new System.Drawing.Point(110, 195);
            this.txtHeader.Size = new System.Drawing.Size(220, 22);
            this.lblFooter.Location = new System.Drawing.Point(15, 228);
            this.lblFooter.Size = new System.Drawing.Size(90, 20);
            this.lblFooter.Text = "磁卡后缀";
            this.txtFooter.Location = new System.Drawing.Point(110, 225);
            this.txtFooter.Size = new System.Drawing.Size(220, 22);
            this.lblRemovelen.Location = new System.Drawing.Point(15, 258);
            this.lblRemovelen.Size = new System.Drawing.Size(90, 20);
            this.lblRemovelen.Text = "去除长度";
            this.txtRemovelen.Location = new System.Drawing.Point(110, 255);
            this.txtRemovelen.Size = new System.Drawing.Size(220, 22);
            this.btnTest.Location = new System.Drawing.Point(40, 295);
            this.btnTest.Size = new System.Drawing.Size(80, 28);
            this.btnTest.Text = "测试";
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            this.btnSave.Location = new System.Drawing.Point(140, 295);
            this.btnSave.Size = new System.Drawing.Size(80, 28);
            this.btnSave.Text = "保存";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            this.btnClose.Location = new System.Drawing.Point(240, 295);
            this.btnClose.Size = new System.Drawing.Size(80, 28);
            this.btnClose.Text = "关闭";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            this.ClientSize = new System.Drawing.Size(350, 340);
            this.Controls.Add(this.lblCardType);
            this.Controls.Add(this.cmbCardType);
            this.Controls.Add(this.lblCscSup);
            this.Controls.Add(this.cmbCscSup);
            this.Controls.Add(this.lblCscCom);
            this.Controls.Add(this.cmbCscCom);
            this.Controls.Add(this.lblSector);
            this.Controls.Add(this.numSector);
            this.Controls.Add(this.lblCscSupCK);
            this.Controls.Add(this.cmbCscSupCK);
            this.Controls.Add(this.lblCscComCK);
            this.Controls.Add(this.cmbCscComCK);
            this.Controls.Add(this.lblHeader);
            this.Controls.Add(this.txtHeader);
            this.Controls.Add(this.lblFooter);
            this.Controls.Add(this.txtFooter);
            this.Controls.Add(this.lblRemovelen);
            this.Controls.Add(this.txtRemovelen);
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "FendaRelStepForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "读卡器设置";
            this.TopMost = true;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FendaRelStepForm_FormClosed);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lblCardType;
        private System.Windows.Forms.ComboBox cmbCardType;
        private System.Windows.Forms.Label lblCscSup;
        private System.Windows.Forms.ComboBox cmbCscSup;
        private System.Windows.Forms.Label lblCscCom;
        private System.Windows.Forms.ComboBox cmbCscCom;
        private System.Windows.Forms.Label lblSector;
        private System.Windows.Forms.NumericUpDown numSector;
        private System.Windows.Forms.Label lblCscSupCK;
        private System.Windows.Forms.ComboBox cmbCscSupCK;
        private System.Windows.Forms.Label lblCscComCK;
        private System.Windows.Forms.ComboBox cmbCscComCK;
        private System.Windows.Forms.Label lblHeader;
        private System.Windows.Forms.TextBox txtHeader;
        private System.Windows.Forms.Label lblFooter;
        private System.Windows.Forms.TextBox txtFooter;
        private System.Windows.Forms.Label lblRemovelen;
        private System.Windows.Forms.TextBox txtRemovelen;
        private System.Windows.Forms.Button btnTest;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnClose;
    }
}
