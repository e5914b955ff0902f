namespace Km_CalculateWeightScale.AIScale20
{
    partial class Uc_Item20_Ext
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

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.txtName = new System.Windows.Forms.Label();
            this.txtBar = new System.Windows.Forms.Label();
            this.txtPrice = new System.Windows.Forms.Label();
            this.pImage = new System.Windows.Forms.PictureBox();
            this.lo_main = new System.Windows.Forms.TableLayoutPanel();
            this.txtMoney = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pImage)).BeginInit();
            this.lo_main.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtName
            // 
            this.lo_main.SetColumnSpan(this.txtName, 2);
            this.txtName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtName.Font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtName.Location = new System.Drawing.Point(107, 0);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(152, 63);
            this.txtName.TabIndex = 0;
            this.txtName.Text = "示例商品";
            this.txtName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.txtName.Click += new System.EventHandler(this.txtName_Click);
            // 
            // txtBar
            // 
            this.txtBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtBar.Font = new System.Drawing.Font("微软雅黑", 10.5F);
            this.txtBar.Location = new System.Drawing.Point(107, 63);
            this.txtBar.Name = "txtBar";
            this.txtBar.Size = new System.Drawing.Size(72, 31);
            this.txtBar.TabIndex = 2;
            this.txtBar.Text = "110001";
            this.txtBar.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.txtBar.Click += new System.EventHandler(this.txtBar_Click);
            // 
            // txtPrice
            // 
            this.txtPrice.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtPrice.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.txtPrice.ForeColor = System.Drawing.Color.Red;
            this.txtPrice.Location = new System.Drawing.Point(185, 63);
            this.txtPrice.Name = "txtPrice";
            this.txtPrice.Size = new System.Drawing.Size(74, 31);
            this.txtPrice.TabIndex = 3;
            this.txtPrice.Text = "10.88/Kg";
            this.txtPrice.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.txtPrice.Click += new System.EventHandler(this.txtPrice_Click);
            // 
            // pImage
            // 
            this.pImage.BackColor = System.Drawing.Color.White;
            this.pImage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pImage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pImage.Location = new System.Drawing.Point(3, 3);
            this.pImage.Name = "pImage";
            this.lo_main.SetRowSpan(this.pImage, 3);
            this.pImage.Size = new System.Drawing.Size(98, 121);
            this.pImage.TabIndex = 5;
            this.pImage.TabStop = false;
            this.pImage.Click += new System.EventHandler(this.pImage_Click);
            // 
            // lo_main
            // 
            this.lo_main.ColumnCount = 3;
            this.lo_main.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.lo_main.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.lo_main.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.lo_main.Controls.Add(this.txtPrice, 2, 1);
            this.lo_main.Controls.Add(this.txtBar, 1, 1);
            this.lo_main.Controls.Add(this.txtName, 1, 0);
            this.lo_main.Controls.Add(this.pImage, 0, 0);
            this.lo_main.Controls.Add(this.txtMoney, 1, 2);
            this.lo_main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lo_main.Location = new System.Drawing.Point(3, 4);
            this.lo_main.Name = "lo_main";
            this.lo_main.RowCount = 3;
            this.lo_main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.lo_main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.lo_main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.lo_main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.lo_main.Size = new System.Drawing.Size(262, 127);
            this.lo_main.TabIndex = 1;
            // 
            // txtMoney
            // 
            this.lo_main.SetColumnSpan(this.txtMoney, 2);
            this.txtMoney.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtMoney.Font = new System.Drawing.Font("微软雅黑", 10.5F);
            this.txtMoney.Location = new System.Drawing.Point(107, 94);
            this.txtMoney.Name = "txtMoney";
            this.txtMoney.Size = new System.Drawing.Size(152, 33);
            this.txtMoney.TabIndex = 6;
            this.txtMoney.Text = "预估金额:0元";
            this.txtMoney.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.txtMoney.Visible = false;
            // 
            // Uc_Item20_Ext
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.lo_main);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "Uc_Item20_Ext";
            this.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Size = new System.Drawing.Size(268, 135);
            ((System.ComponentModel.ISupportInitialize)(this.pImage)).EndInit();
            this.lo_main.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label txtName;
        private System.Windows.Forms.Label txtBar;
        private System.Windows.Forms.Label txtPrice;
        private System.Windows.Forms.PictureBox pImage;
        private System.Windows.Forms.TableLayoutPanel lo_main;
        private System.Windows.Forms.Label txtMoney;
    }
}
