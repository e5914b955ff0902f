namespace Km_CalculateWeightScale.AIScale20
{
    partial class FrmAIMatch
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
            this.components = new System.ComponentModel.Container();
            this.gMain = new System.Windows.Forms.GroupBox();
            this.pItems = new System.Windows.Forms.TableLayoutPanel();
            this.txtMsg = new System.Windows.Forms.Label();
            this.m_Image = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsGetImage = new System.Windows.Forms.ToolStripMenuItem();
            this.tsSelectImage = new System.Windows.Forms.ToolStripMenuItem();
            this.tsCameraImage = new System.Windows.Forms.ToolStripMenuItem();
            this.tsNoImage = new System.Windows.Forms.ToolStripMenuItem();
            this.txtInfo = new System.Windows.Forms.Label();
            this.tc = new System.Windows.Forms.Timer(this.components);
            this.btnGetCameraIma = new System.Windows.Forms.Button();
            this.btnHandMatch = new System.Windows.Forms.Button();
            this.btnRematch = new System.Windows.Forms.Button();
            this.btnNULL = new System.Windows.Forms.Button();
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
            this.pItems.Controls.Add(this.txtMsg, 0, 0);
            this.pItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pItems.Location = new System.Drawing.Point(5, 16);
            this.pItems.Margin = new System.Windows.Forms.Padding(0);
            this.pItems.Name = "pItems";
            this.pItems.RowCount = 3;
            this.pItems.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.pItems.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 0F));
            this.pItems.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 0F));
            this.pItems.Size = new System.Drawing.Size(1003, 324);
            this.pItems.TabIndex = 0;
            this.pItems.Visible = false;
            this.pItems.SetColumnSpan(this.txtMsg, 4);
            // 
            // txtMsg
            // 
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
            // FrmAIMatch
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
            this.Name = "FrmAIMatch";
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
    }
}
