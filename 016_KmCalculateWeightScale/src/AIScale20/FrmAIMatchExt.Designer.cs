namespace Km_CalculateWeightScale.AIScale20
{
    partial class FrmAIMatchExt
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gMain = new System.Windows.Forms.GroupBox();
            this.pItems = new System.Windows.Forms.TableLayoutPanel();
            this.m_Image = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsGetImage = new System.Windows.Forms.ToolStripMenuItem();
            this.tsSelectImage = new System.Windows.Forms.ToolStripMenuItem();
            this.tsCameraImage = new System.Windows.Forms.ToolStripMenuItem();
            this.tsNoImage = new System.Windows.Forms.ToolStripMenuItem();
            this.txtMsg = new System.Windows.Forms.Label();
            this.txtInfo = new System.Windows.Forms.Label();
            this.tc = new System.Windows.Forms.Timer(this.components);
            this.btnGetCameraIma = new System.Windows.Forms.Button();
            this.btnHandMatch = new System.Windows.Forms.Button();
            this.btnRematch = new System.Windows.Forms.Button();
            this.btnNULL = new System.Windows.Forms.Button();
            this.ucS8 = new Uc_Item20_Ext();
            this.ucS7 = new Uc_Item20_Ext();
            this.ucS6 = new Uc_Item20_Ext();
            this.ucS5 = new Uc_Item20_Ext();
            this.ucS4 = new Uc_Item20_Ext();
            this.ucS3 = new Uc_Item20_Ext();
            this.ucS2 = new Uc_Item20_Ext();
            this.ucB4 = new Uc_Item20();
            this.ucB3 = new Uc_Item20();
            this.ucB2 = new Uc_Item20();
            this.ucB1 = new Uc_Item20();
            this.ucS1 = new Uc_Item20_Ext();
            this.gMain.SuspendLayout();
            this.pItems.SuspendLayout();
            this.m_Image.SuspendLayout();
            this.SuspendLayout();
            // 
            // lb_title
            // 
            this.lb_title.Size = new System.Drawing.Size(684, 43);
            this.lb_title.Text = "慧眼AI识别  ";
            // 
            // gMain
            // 
            this.gMain.Controls.Add(this.pItems);
            this.gMain.Location = new System.Drawing.Point(3, 56);
            this.gMain.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.gMain.Name = "gMain";
            this.gMain.Padding = new System.Windows.Forms.Padding(5, 0, 5, 6);
            this.gMain.Size = new System.Drawing.Size(1013, 346);
            this.gMain.TabIndex = 4;
            this.gMain.TabStop = false;
            // 
            // pItems
            // 
            this.pItems.ColumnCount = 4;
            this.pItems.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.pItems.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.pItems.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.pItems.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.pItems.Controls.Add(this.ucS8, 3, 3);
            this.pItems.Controls.Add(this.ucS7, 2, 3);
            this.pItems.Controls.Add(this.ucS6, 1, 3);
            this.pItems.Controls.Add(this.ucS5, 0, 3);
            this.pItems.Controls.Add(this.ucS4, 3, 2);
            this.pItems.Controls.Add(this.ucS3, 2, 2);
            this.pItems.Controls.Add(this.ucS2, 1, 2);
            this.pItems.Controls.Add(this.ucB4, 3, 1);
            this.pItems.Controls.Add(this.ucB3, 2, 1);
            this.pItems.Controls.Add(this.ucB2, 1, 1);
            this.pItems.Controls.Add(this.txtMsg, 0, 0);
            this.pItems.Controls.Add(this.ucB1, 0, 1);
            this.pItems.Controls.Add(this.ucS1, 0, 2);
            this.pItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pItems.Location = new System.Drawing.Point(5, 16);
            this.pItems.Margin = new System.Windows.Forms.Padding(0);
            this.pItems.Name = "pItems";
            this.pItems.RowCount = 4;
            this.pItems.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.pItems.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 0F));
            this.pItems.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 0F));
            this.pItems.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 0F));
            this.pItems.Size = new System.Drawing.Size(1003, 324);
            this.pItems.TabIndex = 0;
            // 
            // m_Image
            // 
            this.m_Image.Font = new System.Drawing.Font("微软雅黑", 13F);
            this.m_Image.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsGetImage,
            this.tsSelectImage,
            this.tsCameraImage,
            this.tsNoImage});
            this.m_Image.Name = "m_Image";
            this.m_Image.Size = new System.Drawing.Size(179, 116);
            this.m_Image.Text = "商品配图设置";
            this.m_Image.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.m_Image_ItemClicked);
            // 
            // tsGetImage
            // 
            this.tsGetImage.Font = new System.Drawing.Font("微软雅黑", 13F);
            this.tsGetImage.Name = "tsGetImage";
            this.tsGetImage.Size = new System.Drawing.Size(178, 28);
            this.tsGetImage.Text = "更新配图(&A)";
            // 
            // tsSelectImage
            // 
            this.tsSelectImage.Font = new System.Drawing.Font("微软雅黑", 13F);
            this.tsSelectImage.Name = "tsSelectImage";
            this.tsSelectImage.Size = new System.Drawing.Size(178, 28);
            this.tsSelectImage.Text = "替换配图(&B)";
            // 
            // tsCameraImage
            // 
            this.tsCameraImage.Font = new System.Drawing.Font("微软雅黑", 13F);
            this.tsCameraImage.Name = "tsCameraImage";
            this.tsCameraImage.Size = new System.Drawing.Size(178, 28);
            this.tsCameraImage.Text = "拍照配图(&C)";
            // 
            // tsNoImage
            // 
            this.tsNoImage.Font = new System.Drawing.Font("微软雅黑", 13F);
            this.tsNoImage.Name = "tsNoImage";
            this.tsNoImage.Size = new System.Drawing.Size(178, 28);
            this.tsNoImage.Text = "设置无图(&D)";
            // 
            // txtMsg
            // 
            this.pItems.SetColumnSpan(this.txtMsg, 4);
            this.txtMsg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtMsg.Font = new System.Drawing.Font("微软雅黑", 13F);
            this.txtMsg.ForeColor = System.Drawing.Color.Red;
            this.txtMsg.Location = new System.Drawing.Point(3, 0);
            this.txtMsg.Name = "txtMsg";
            this.txtMsg.Size = new System.Drawing.Size(997, 324);
            this.txtMsg.TabIndex = 19;
            this.txtMsg.Text = "无识别结果，请使用[人工识别]在销售界面选择商品";
            this.txtMsg.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.txtMsg.Visible = false;
            // 
            // txtInfo
            // 
            this.txtInfo.AutoSize = true;
            this.txtInfo.Font = new System.Drawing.Font("微软雅黑", 11F);
            this.txtInfo.Location = new System.Drawing.Point(11, 423);
            this.txtInfo.Name = "txtInfo";
            this.txtInfo.Size = new System.Drawing.Size(542, 40);
            this.txtInfo.TabIndex = 5;
            this.txtInfo.Text = "提示：1.识别结果不准时，请选择[人工识别]在销售界面选择正确的商品进行学习\r\n           2.商品配图不准时，长按图片或F1~F4键，进行图片设置";
            // 
            // tc
            // 
            this.tc.Interval = 200;
            this.tc.Tick += new System.EventHandler(this.tc_Tick);
            // 
            // btnGetCameraIma
            // 
            this.btnGetCameraIma.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(155)))), ((int)(((byte)(213)))));
            this.btnGetCameraIma.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnGetCameraIma.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.btnGetCameraIma.ForeColor = System.Drawing.Color.White;
            this.btnGetCameraIma.Location = new System.Drawing.Point(565, 423);
            this.btnGetCameraIma.Name = "btnGetCameraIma";
            this.btnGetCameraIma.Size = new System.Drawing.Size(134, 43);
            this.btnGetCameraIma.TabIndex = 21;
            this.btnGetCameraIma.TabStop = false;
            this.btnGetCameraIma.Text = "置零(P)";
            this.btnGetCameraIma.UseVisualStyleBackColor = false;
            this.btnGetCameraIma.Click += new System.EventHandler(this.btnGetCameraIma_Click);
            // 
            // btnHandMatch
            // 
            this.btnHandMatch.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(155)))), ((int)(((byte)(213)))));
            this.btnHandMatch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnHandMatch.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.btnHandMatch.ForeColor = System.Drawing.Color.White;
            this.btnHandMatch.Location = new System.Drawing.Point(713, 423);
            this.btnHandMatch.Name = "btnHandMatch";
            this.btnHandMatch.Size = new System.Drawing.Size(134, 43);
            this.btnHandMatch.TabIndex = 24;
            this.btnHandMatch.TabStop = false;
            this.btnHandMatch.Text = "人工识别(N)";
            this.btnHandMatch.UseVisualStyleBackColor = false;
            this.btnHandMatch.Click += new System.EventHandler(this.btnHandMatch_Click);
            // 
            // btnRematch
            // 
            this.btnRematch.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(0)))), ((int)(((byte)(27)))));
            this.btnRematch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRematch.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.btnRematch.ForeColor = System.Drawing.Color.White;
            this.btnRematch.Location = new System.Drawing.Point(861, 423);
            this.btnRematch.Name = "btnRematch";
            this.btnRematch.Size = new System.Drawing.Size(134, 43);
            this.btnRematch.TabIndex = 23;
            this.btnRematch.TabStop = false;
            this.btnRematch.Text = "重新识别(Y)";
            this.btnRematch.UseVisualStyleBackColor = false;
            this.btnRematch.Click += new System.EventHandler(this.btnRematch_Click);
            // 
            // btnNULL
            // 
            this.btnNULL.BackColor = System.Drawing.Color.Transparent;
            this.btnNULL.Location = new System.Drawing.Point(49, 429);
            this.btnNULL.Name = "btnNULL";
            this.btnNULL.Size = new System.Drawing.Size(10, 10);
            this.btnNULL.TabIndex = 22;
            this.btnNULL.Text = "button1";
            this.btnNULL.UseVisualStyleBackColor = false;
            // 
            // ucS8
            // 
            this.ucS8.BackColor = System.Drawing.Color.White;
            this.ucS8.ContextMenuStrip = this.m_Image;
            this.ucS8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucS8.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ucS8.Location = new System.Drawing.Point(753, 328);
            this.ucS8.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucS8.Name = "ucS8";
            this.ucS8.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucS8.Size = new System.Drawing.Size(247, 1);
            this.ucS8.TabIndex = 31;
            this.ucS8.UcItemClicked += new Uc_Item20_Ext.BtnClickHandle(this.Ui_UcItemClicked);
            // 
            // ucS7
            // 
            this.ucS7.BackColor = System.Drawing.Color.White;
            this.ucS7.ContextMenuStrip = this.m_Image;
            this.ucS7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucS7.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ucS7.Location = new System.Drawing.Point(503, 328);
            this.ucS7.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucS7.Name = "ucS7";
            this.ucS7.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucS7.Size = new System.Drawing.Size(244, 1);
            this.ucS7.TabIndex = 30;
            this.ucS7.UcItemClicked += new Uc_Item20_Ext.BtnClickHandle(this.Ui_UcItemClicked);
            // 
            // ucS6
            // 
            this.ucS6.BackColor = System.Drawing.Color.White;
            this.ucS6.ContextMenuStrip = this.m_Image;
            this.ucS6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucS6.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ucS6.Location = new System.Drawing.Point(253, 328);
            this.ucS6.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucS6.Name = "ucS6";
            this.ucS6.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucS6.Size = new System.Drawing.Size(244, 1);
            this.ucS6.TabIndex = 29;
            this.ucS6.UcItemClicked += new Uc_Item20_Ext.BtnClickHandle(this.Ui_UcItemClicked);
            // 
            // ucS5
            // 
            this.ucS5.BackColor = System.Drawing.Color.White;
            this.ucS5.ContextMenuStrip = this.m_Image;
            this.ucS5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucS5.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ucS5.Location = new System.Drawing.Point(3, 328);
            this.ucS5.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucS5.Name = "ucS5";
            this.ucS5.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucS5.Size = new System.Drawing.Size(244, 1);
            this.ucS5.TabIndex = 28;
            this.ucS5.UcItemClicked += new Uc_Item20_Ext.BtnClickHandle(this.Ui_UcItemClicked);
            // 
            // ucS4
            // 
            this.ucS4.BackColor = System.Drawing.Color.White;
            this.ucS4.ContextMenuStrip = this.m_Image;
            this.ucS4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucS4.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ucS4.Location = new System.Drawing.Point(753, 328);
            this.ucS4.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucS4.Name = "ucS4";
            this.ucS4.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucS4.Size = new System.Drawing.Size(247, 1);
            this.ucS4.TabIndex = 27;
            this.ucS4.UcItemClicked += new Uc_Item20_Ext.BtnClickHandle(this.Ui_UcItemClicked);
            // 
            // ucS3
            // 
            this.ucS3.BackColor = System.Drawing.Color.White;
            this.ucS3.ContextMenuStrip = this.m_Image;
            this.ucS3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucS3.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ucS3.Location = new System.Drawing.Point(503, 328);
            this.ucS3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucS3.Name = "ucS3";
            this.ucS3.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucS3.Size = new System.Drawing.Size(244, 1);
            this.ucS3.TabIndex = 26;
            this.ucS3.UcItemClicked += new Uc_Item20_Ext.BtnClickHandle(this.Ui_UcItemClicked);
            // 
            // ucS2
            // 
            this.ucS2.BackColor = System.Drawing.Color.White;
            this.ucS2.ContextMenuStrip = this.m_Image;
            this.ucS2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucS2.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ucS2.Location = new System.Drawing.Point(253, 328);
            this.ucS2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucS2.Name = "ucS2";
            this.ucS2.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucS2.Size = new System.Drawing.Size(244, 1);
            this.ucS2.TabIndex = 25;
            this.ucS2.UcItemClicked += new Uc_Item20_Ext.BtnClickHandle(this.Ui_UcItemClicked);
            // 
            // ucB4
            // 
            this.ucB4.BackColor = System.Drawing.Color.White;
            this.ucB4.ContextMenuStrip = this.m_Image;
            this.ucB4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucB4.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ucB4.Location = new System.Drawing.Point(753, 328);
            this.ucB4.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucB4.Name = "ucB4";
            this.ucB4.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucB4.Size = new System.Drawing.Size(247, 1);
            this.ucB4.TabIndex = 23;
            this.ucB4.UcItemClicked += new Uc_Item20.BtnClickHandle(this.Ui_UcItemClicked);
            // 
            // ucB3
            // 
            this.ucB3.BackColor = System.Drawing.Color.White;
            this.ucB3.ContextMenuStrip = this.m_Image;
            this.ucB3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucB3.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ucB3.Location = new System.Drawing.Point(503, 328);
            this.ucB3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucB3.Name = "ucB3";
            this.ucB3.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucB3.Size = new System.Drawing.Size(244, 1);
            this.ucB3.TabIndex = 22;
            this.ucB3.UcItemClicked += new Uc_Item20.BtnClickHandle(this.Ui_UcItemClicked);
            // 
            // ucB2
            // 
            this.ucB2.BackColor = System.Drawing.Color.White;
            this.ucB2.ContextMenuStrip = this.m_Image;
            this.ucB2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucB2.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ucB2.Location = new System.Drawing.Point(253, 328);
            this.ucB2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucB2.Name = "ucB2";
            this.ucB2.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucB2.Size = new System.Drawing.Size(244, 1);
            this.ucB2.TabIndex = 21;
            this.ucB2.UcItemClicked += new Uc_Item20.BtnClickHandle(this.Ui_UcItemClicked);
            // 
            // ucB1
            // 
            this.ucB1.BackColor = System.Drawing.Color.White;
            this.ucB1.ContextMenuStrip = this.m_Image;
            this.ucB1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucB1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ucB1.Location = new System.Drawing.Point(3, 328);
            this.ucB1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucB1.Name = "ucB1";
            this.ucB1.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucB1.Size = new System.Drawing.Size(244, 1);
            this.ucB1.TabIndex = 20;
            this.ucB1.UcItemClicked += new Uc_Item20.BtnClickHandle(this.Ui_UcItemClicked);
            // 
            // ucS1
            // 
            this.ucS1.BackColor = System.Drawing.Color.White;
            this.ucS1.ContextMenuStrip = this.m_Image;
            this.ucS1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucS1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ucS1.Location = new System.Drawing.Point(3, 328);
            this.ucS1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucS1.Name = "ucS1";
            this.ucS1.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ucS1.Size = new System.Drawing.Size(244, 1);
            this.ucS1.TabIndex = 24;
            this.ucS1.UcItemClicked += new Uc_Item20_Ext.BtnClickHandle(this.Ui_UcItemClicked);
            // 
            // FrmAIMatchExt
            // 
            this.AcceptButton = this.btnNULL;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1024, 478);
            this.Controls.Add(this.txtInfo);
            this.Controls.Add(this.btnRematch);
            this.Controls.Add(this.btnHandMatch);
            this.Controls.Add(this.btnGetCameraIma);
            this.Controls.Add(this.gMain);
            this.Controls.Add(this.btnNULL);
            this.DoubleBuffered = true;
            this.FormTitle = "慧眼AI识别  ";
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmAIMatchExt";
            this.ShowClose = true;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "慧眼AI识别";
            this.TopMost = true;
            this.Controls.SetChildIndex(this.btnNULL, 0);
            this.Controls.SetChildIndex(this.gMain, 0);
            this.Controls.SetChildIndex(this.btnGetCameraIma, 0);
            this.Controls.SetChildIndex(this.btnHandMatch, 0);
            this.Controls.SetChildIndex(this.btnRematch, 0);
            this.Controls.SetChildIndex(this.txtInfo, 0);
            this.gMain.ResumeLayout(false);
            this.pItems.ResumeLayout(false);
            this.m_Image.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox gMain;
        private System.Windows.Forms.Label txtInfo;
        private System.Windows.Forms.TableLayoutPanel pItems;
        private System.Windows.Forms.Label txtMsg;
        private System.Windows.Forms.Timer tc;
        private System.Windows.Forms.ContextMenuStrip m_Image;
        private System.Windows.Forms.ToolStripMenuItem tsGetImage;
        private System.Windows.Forms.ToolStripMenuItem tsCameraImage;
        private System.Windows.Forms.ToolStripMenuItem tsNoImage;
        private System.Windows.Forms.ToolStripMenuItem tsSelectImage;
        private System.Windows.Forms.Button btnGetCameraIma;
        private System.Windows.Forms.Button btnHandMatch;
        private System.Windows.Forms.Button btnRematch;
        private System.Windows.Forms.Button btnNULL;
        private Uc_Item20 ucB4;
        private Uc_Item20 ucB3;
        private Uc_Item20 ucB2;
        private Uc_Item20 ucB1;
        private Uc_Item20_Ext ucS8;
        private Uc_Item20_Ext ucS7;
        private Uc_Item20_Ext ucS6;
        private Uc_Item20_Ext ucS5;
        private Uc_Item20_Ext ucS4;
        private Uc_Item20_Ext ucS3;
        private Uc_Item20_Ext ucS2;
        private Uc_Item20_Ext ucS1;
    }
}
