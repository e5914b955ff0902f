namespace Km_CalculateWeightScale.AIScale20
{
    partial class FrmDownImage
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

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtTip = new System.Windows.Forms.Label();
            this.pic = new System.Windows.Forms.PictureBox();
            this.tc = new System.Windows.Forms.Timer(this.components);
            this.pnMain = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.pic)).BeginInit();
            this.pnMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // lb_title
            // 
            this.lb_title.Text = "下载配图";
            // 
            // txtTip
            // 
            this.txtTip.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtTip.Location = new System.Drawing.Point(0, 245);
            this.txtTip.Name = "txtTip";
            this.txtTip.Size = new System.Drawing.Size(364, 46);
            this.txtTip.TabIndex = 3;
            this.txtTip.Text = "同步进度0/100";
            this.txtTip.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pic
            // 
            this.pic.Dock = System.Windows.Forms.DockStyle.Top;
            this.pic.Image = global::Km_CalculateWeightScale.Properties.Resources.Loading;
            this.pic.Location = new System.Drawing.Point(0, 0);
            this.pic.Name = "pic";
            this.pic.Size = new System.Drawing.Size(364, 245);
            this.pic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pic.TabIndex = 4;
            this.pic.TabStop = false;
            // 
            // pnMain
            // 
            this.pnMain.Controls.Add(this.txtTip);
            this.pnMain.Controls.Add(this.pic);
            this.pnMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnMain.Location = new System.Drawing.Point(1, 31);
            this.pnMain.Name = "pnMain";
            this.pnMain.Size = new System.Drawing.Size(364, 291);
            this.pnMain.TabIndex = 6;
            // 
            // FrmDownImage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(366, 323);
            this.Controls.Add(this.pnMain);
            this.FormTitle = "下载配图";
            this.Name = "FrmDownImage";
            this.ShowClose = true;
            this.ShowInTaskbar = false;
            this.Text = "FrmDownImage";
            this.Controls.SetChildIndex(this.pnMain, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pic)).EndInit();
            this.pnMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Label txtTip;
        private System.Windows.Forms.PictureBox pic;
        private System.Windows.Forms.Timer tc;
        private System.Windows.Forms.Panel pnMain;
    }
}
